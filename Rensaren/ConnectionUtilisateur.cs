/*
 * Runs a login window in three stages. First it lists replication services: the usual host from
 * the user parameters, plus any services the announcer discovers. Next it fetches the profile list
 * of the selected service on a background Traitment and shows the profiles as icons. Finally, when
 * the user double-clicks a profile or presses Enter, it asks for a password and runs a login
 * Traitment through _SureConnect. The Profils list is shared between worker threads and the UI, so
 * every access to it is locked. SureConnect fills _CurrentHost, _CurrentCertificate and the
 * supervisor fields, and gp_traitment_TraitmentComplete picks _Display. UpdateInterface renders
 * all of them. Prompts raised during a connection (till number, certificate) are marshalled to the
 * UI thread with Invoke, and busy-service replies start timer1 to retry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MelnoBex;
using ObnoTor;
using TemplateObjet;
using RepClient;
using logger;
using System.Security.Cryptography.X509Certificates;
using DesignProgress;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using System.Security.Cryptography;
using System.IO;
using Rensaren.Connexion;
using LoadResources;
using Rensaren.GestionConnexions;
using NetworkLayer.Comm;
using Parametre;
using Rensaren.Utilitaires;
using TemplateObjet.API;
using RepClient.RepMessaging;

namespace Rensaren
{
    /// <summary>
    /// Formulaire de choix et d'authentification d'utilisateur
    /// </summary>
    public class ConnectionUtilisateur : ObnoTor.VForm
    {
        /// <summary>
        /// Fallback owner for the progress Traitments when this form is not yet visible, as chosen
        /// in GetProfiles and ProceedLogin.
        /// </summary>
        ObnoTor.VForm myParent = null;

        /// <summary>
        /// Type d'affichage courant
        /// </summary>
        enum ShowType
        {
            /// <summary>
            /// Profils leaves labelError, pieChartCtrl and vLabelInfos hidden so the list shows
            /// through. Error shows labelError. Progress shows the pie with vLabelInfos.
            /// </summary>
            Profils,
            Error,
            Progress
        }
        /// <summary>
        /// Changement de l'interface en cours (pour éviter une boucle infinie à cause du code exécuté sur les évènements de sélection)
        /// </summary>
        bool _InterfaceChange = false;
        /// <summary>
        /// Written by gp_traitment_TraitmentComplete and read by UpdateInterface, which shows or
        /// hides the panels to match.
        /// </summary>
        ShowType _Display = ShowType.Profils;
        /// <summary>
        /// Percentage from 0 to 100. UpdateInterface turns 40 into pie values 0.40 and 0.60.
        /// </summary>
        int _DisplayPiePerc = 0;
        string _DisplayPieTxt = "";

        /// <summary>
        /// Starts in the past and is later replaced by the reconnect date from the link.
        /// UpdateInterface shows the connected icon only once this date is not in the future and a
        /// host is known.
        /// </summary>
        DateTime _RepSupNextDate = new DateTime(2000, 01, 01);
        /// <summary>
        /// Reason text from the link, shown in the notify icon tooltip while the supervisor is
        /// disconnected.
        /// </summary>
        string _RepSupLastErrMsg = "";

        /// <summary>
        /// Classe utilitaire permettant de stocker les informations complémentaires pour un utilisateur
        /// </summary>
        class TItemExtraInfo
        {
            /// <summary>
            /// Tag of each list item. Username is passed to the password dialog and to
            /// ProceedLogin, and Topic is the second line of the hover tooltip.
            /// </summary>
            public TItemExtraInfo(string myUsername, string myHelp)
            {
                Username = myUsername;
                Topic = myHelp;
            }
            public override string ToString()
            {
                return FormatString.StylePrenom(Username);
            }
            public string Username = "";
            public string Topic = "";
        }

        /// <summary>
        /// Constructeur standard
        /// </summary>
        public ConnectionUtilisateur(ObnoTor.VForm Parent)
        {
            myParent = Parent;
            Initialize();
            // Two slices, done and remaining. Both start at 1 so the pie is split in half until
            // UpdateInterface sets the progress values.
            pieChartCtrl.Texts = new string[] { "", "" };
            pieChartCtrl.Colors = new System.Drawing.Color[] { System.Drawing.Color.LimeGreen, System.Drawing.Color.Gold };
            pieChartCtrl.SliceRelativeDisplacements = new float[] { 0.1F, 0.1F };
            pieChartCtrl.Values = new decimal[] { 1, 1 };
            pieChartCtrl.ToolTips = new string[] { LoadPack.Translate("Opération réalisée"), LoadPack.Translate("Traitement restant à être réalisé") };
            pieChartCtrl.EdgeColorType = System.Drawing.PieChart.EdgeColorType.FullContrast;
            pieChartCtrl.ShadowStyle = System.Drawing.PieChart.ShadowStyle.GradualShadow;
            pieChartCtrl.EdgeLineWidth = 1;
            pieChartCtrl.FitChart = true;
            pieChartCtrl.InitialAngle = -15.0F;
            pieChartCtrl.SliceRelativeHeight = 0.1F;
            pieChartCtrl.LeftMargin = 10;
            pieChartCtrl.RightMargin = 10;
            pieChartCtrl.TopMargin = 10;
            pieChartCtrl.BottomMargin = 10;
            // Both stay hidden until _Display becomes Progress.
            vLabelInfos.Visible = false;
            pieChartCtrl.Visible = false;

            // The timer is stopped on close so pending retry ticks no longer call SeeProfils.
            this.Closed += new EventHandler(ConnectionUtilisateur_Closed);
        }

        void ConnectionUtilisateur_Closed(object sender, EventArgs e)
        {
            timer1.Stop();
        }

        /// <summary>
        /// Constructeur utilisé par le designer Windows Forms
        /// </summary>
        public ConnectionUtilisateur() : this(ObnoTor.WindowsManager.Manager.MainWindow as ObnoTor.VForm)
        {
        }

        /// <summary>
        /// Initialisation de la fenêtre
        /// </summary>
        private void Initialize()
        {
            // Must run first, because ListProfilIcons and the other controls are created here.
            InitializeComponent();
            // Ajout des images des icônes des profils
            try
            {
                // The order of these six adds fixes image indexes 0 to 5 (caisse, central,
                // console, consultation, showroom, gestion), which the TokenKind switch in
                // UpdateInterface relies on. A failed load is skipped, and the images after it
                // then take lower indexes.
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilCaisse"));
            }
            catch
            {
            }
            try
            {
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilCentral"));
            }
            catch
            {
            }
            try
            {
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilConsole"));
            }
            catch
            {
            }
            try
            {
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilConsultation"));
            }
            catch
            {
            }
            try
            {
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilShowroom"));
            }
            catch
            {
            }
            try
            {
                ListProfilIcons.Images.Add(LoadPack.Images("ProfilGestion"));
            }
            catch
            {
            }

            // Evenément de signal
            Announcer.ServiceDiscovered += new AnnouncerRepDiscoverEventHandler(RepAnnounce_RepDiscovered);

            // Lowercased and trimmed so the lowercase hostname comparisons in isUsual match it.
            _UsualHost = Parametre.CurrentUser.Params.GetString("ParamsRepLinkHost").ToLower().Trim();
            // Convert.ToUInt16 throws for a value outside 0 to 65535.
            _UsualPort = Convert.ToUInt16(Parametre.CurrentUser.Params.GetValue("ParamsRepLinkPort"));
            if (_UsualHost == "0.0.0.0") _UsualHost = "";

            // Start fills the combo box and draws the first state of the window.
            Start();
        }

        private void Start()
        {
            // When a usual host exists its entry is placed at index 0, and NewRepDiscovered later
            // replaces exactly that index.
            vRepList.Items.Clear();
            if (_UsualHost != "")
            {
                Announce usual_announce = new Announce(_UsualHost, _UsualPort);
                usual_announce.Alias = LoadResources.LoadPack.Translate("Réplicateur usuel");
                vRepList.Items.Add(usual_announce);
            }
            UpdateInterface();
        }

        /// <summary>
        /// Retourne le service sélectionné par l'utilisateur (si possible)
        /// </summary>
        Announce GetSelectedRep()
        {
            // Resolution order: the selected item, then an exact text match, then the text with
            // the " *" suffix that NewRepDiscovered adds to the usual service, and finally a new
            // Announce parsed from the text.
            if (vRepList.SelectedItem != null) return (Announce)vRepList.SelectedItem;
            else
            {
                if (vRepList.Text != "")
                {
                    try
                    {
                        int idx = vRepList.FindStringExact(vRepList.Text.Trim(), 0);
                        if (idx > -1) return (Announce)vRepList.Items[idx];
                        else
                        {
                            // Lets the user type the usual entry's text without its " *" marker.
                            idx = vRepList.FindStringExact(vRepList.Text.Trim() + " *", 0);
                            if (idx > -1) return (Announce)vRepList.Items[idx];
                            else
                            {
                                // Host and port may be separated by ':' or ';'. For example
                                // "Srv;2500" gives host "srv" and port 2500.
                                string[] spl = vRepList.Text.ToLower().Split(new char[] { ':', ';' });
                                string host = spl[0];
                                // When no port is given, or it cannot be read as a port number,
                                // port 3000 is used. For example "srv:abc" gives srv:3000.
                                int port = 3000;
                                if (spl.Length > 1)
                                {
                                    try { port = Convert.ToUInt16(spl[1]); }
                                    catch { }
                                }
                                // The Announce built here is not added to the list, so it is built
                                // again on each call.
                                return new Announce(host, port);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Reached when nothing is selected or typed, or when any step above throws.
            return null;
        }

        /// <summary>
        /// L'outil d'annonce a trouvé un nouveau service
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="RepFound"></param>
        void RepAnnounce_RepDiscovered(NewAnnouncer Source, Announce RepFound)
        {
            // The discovery event is raised off the UI thread. BeginInvoke queues NewRepDiscovered
            // onto the UI thread without waiting for it.
            this.BeginInvoke(new AnnouncerRepDiscoverEventHandler(NewRepDiscovered), Source, RepFound);
        }

        /// <summary>
        /// Le service passé en paramètre est-il le réplicateur habituellement utilisé ?
        /// </summary>
        /// <param name="FoundedRep"></param>
        /// <returns></returns>
        private bool isUsual(Announce FoundedRep)
        {
            // Matches when the usual host is a local-host name and the announce carries this
            // machine's DNS name, or when the names are equal ignoring case. The port is checked
            // by the caller, not here.
            if ((TALDABEXNetworks.IsLocalHost(_UsualHost) && FoundedRep.Hostname.ToLower() == System.Net.Dns.GetHostName().ToLower()) ||
                FoundedRep.Hostname.ToLower() == _UsualHost)
            {
                return true;
            }
            return false;
        }

        void NewRepDiscovered(NewAnnouncer Source, Announce FoundedRep)
        {
            bool toAdd = true;
            try
            {
                // Announces that carry no host are ignored.
                if (FoundedRep.GetHostsList() == "") return;
                // Raised while the list is edited so the selection events it causes do not start
                // GetProfiles through SeeProfils.
                _InterfaceChange = true;
                if (FoundedRep.Port == _UsualPort)
                {
                    if (isUsual(FoundedRep))
                    {
                        // The alias gets the " *" marker, and the hostname is reset to the usual
                        // host so GetSelectedRep and isUsual keep matching it.
                        if (FoundedRep.Alias.Trim() == "") FoundedRep.Alias = FoundedRep.ToString();
                        FoundedRep.Alias += " *";
                        FoundedRep.Hostname = _UsualHost;
                        // The selection is read before index 0 is replaced, so the replaced entry
                        // can stay selected when it was the usual one.
                        Announce currentSelected = GetSelectedRep();
                        // Relies on Start having put the usual entry at index 0.
                        vRepList.Items.RemoveAt(0);
                        vRepList.Items.Insert(0, FoundedRep);
                        if (currentSelected != null && isUsual(currentSelected))
                        {
                            vRepList.Text = FoundedRep.ToString();
                            vRepList.SelectedIndex = 0;
                        }
                        toAdd = false;
                    }
                }
                if (toAdd)
                {
                    bool updated = false;
                    // Duplicates are found by hostname (ignoring case) and port. A known entry is
                    // updated in place instead of being added again.
                    foreach (Announce a in vRepList.Items)
                    {
                        if (a.Hostname.ToLower() == FoundedRep.Hostname.ToLower() &&
                            a.Port == FoundedRep.Port)
                        {
                            a.Update(FoundedRep);
                            updated = true;
                            break;
                        }
                    }
                    if (!updated) vRepList.Items.Add(FoundedRep);
                    // Selects the first entry when nothing resolves, so one service is always
                    // chosen once any exists.
                    if (GetSelectedRep() == null) vRepList.SelectedIndex = 0;
                }
            }
            finally
            {
                // The flag is cleared even if the list update throws, otherwise later selections
                // would never load profiles.
                _InterfaceChange = false;
            }
            // Si le service trouvé est le service actuellement sélectionné, 
            // on affiche les profils
            Announce actualRep = GetSelectedRep();
            if (actualRep != null)
            {
                if (FoundedRep.Port == actualRep.Port && 
                    (TALDABEXNetworks.IsLocalHost(actualRep.Hostname) && FoundedRep.Hostname.ToLower() == System.Net.Dns.GetHostName().ToLower() ||
                    FoundedRep.Hostname.ToLower() == actualRep.Hostname.ToLower()))
                {
                    // Only refreshes when more than 2 seconds have passed since the form was
                    // built. An announce 1.5 s after construction leaves the profile load started
                    // by the Load handler alone.
                    if ((DateTime.Now - _BeginWindow).TotalSeconds > 2)
                        SeeProfils();
                }
            }
        }

        /// <summary>
        /// Afficher les profils du service actuellement sélectionné
        /// </summary>
        void SeeProfils()
        {
            // CurrentRep keeps its previous value when nothing resolves, so a timer tick can retry
            // the last service.
            Announce toSeeFrom = GetSelectedRep();
            if (toSeeFrom != null) CurrentRep = toSeeFrom;
            if (CurrentRep != null)
            {
                // Skipped while NewRepDiscovered is editing the list.
                if (_InterfaceChange == false) GetProfiles();
            }
        }

        private void vRepList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Profiles are fetched again only when the chosen service differs from CurrentRep's
            // host.
            if (CurrentRep == null || !CurrentRep.IsSameHost(GetSelectedRep())) SeeProfils();
        }

        /// <summary>
        /// Nettoyage des ressources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The announcer is stopped before the designer components are released.
            Announcer.Stop();

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le concepteur Windows Forms

        private MelnoBex.Templates.VExplainations vLabel1;
        private VSeparator vSeparator1;
        private VLabel vLabel2;
        private VPictureBox vPictureBox1;
        private VListView vListView1;
        private VCheckBox vCheckBoxAP;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 48x48 icons. The first six are fixed and UpdateInterface appends per-profile icons after
        /// them.
        /// </summary>
        private ImageList ListProfilIcons;
        private VLabel vExplainations1;
        private VLabel vLabel3;
        private VComboBox vRepList;
        private VLabel vLabelRep;
        private VPictureBox vPBCertif;
        private System.Drawing.PieChart.PieChartControl pieChartCtrl;
        private Label vLabelInfos;
        /// <summary>
        /// Set to 10000 ms in InitializeComponent. It is started when the service reports a long
        /// operation and stopped at the start of each GetProfiles call.
        /// </summary>
        private Timer timer1;
        private Label labelError;
        private VPictureBox vPBNotify;

        /// <summary>
        /// Méthode requise pour la gestion du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vLabel1 = new MelnoBex.Templates.VExplainations();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vCheckBoxAP = new MelnoBex.VCheckBox();
            this.vPictureBox1 = new MelnoBex.VPictureBox();
            this.vListView1 = new MelnoBex.VListView();
            this.ListProfilIcons = new System.Windows.Forms.ImageList(this.components);
            this.vExplainations1 = new MelnoBex.VLabel();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vRepList = new MelnoBex.VComboBox();
            this.vLabelRep = new MelnoBex.VLabel();
            this.vPBCertif = new MelnoBex.VPictureBox();
            this.pieChartCtrl = new System.Drawing.PieChart.PieChartControl();
            this.vLabelInfos = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelError = new System.Windows.Forms.Label();
            this.vPBNotify = new MelnoBex.VPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vPBCertif)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vPBNotify)).BeginInit();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ColorFix = true;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vLabel1.Image = null;
            this.vLabel1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vLabel1.Location = new System.Drawing.Point(66, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(171, 32);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "L\'accès à ce programme nécessite une authentification.";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(13, 48);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(219, 10);
            this.vSeparator1.TabIndex = 3;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(16, 96);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(216, 56);
            this.vLabel2.TabIndex = 9;
            this.vLabel2.Text = "Pour vous authentifier, double-cliquez sur votre profil dans la fenêtre de droite" +
                " et saisissez le mot de passe dans la fenêtre qui apparait.";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vCheckBoxAP
            // 
            this.vCheckBoxAP.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxAP.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxAP.ImageFromIconPack = null;
            this.vCheckBoxAP.Location = new System.Drawing.Point(59, 214);
            this.vCheckBoxAP.Name = "vCheckBoxAP";
            this.vCheckBoxAP.Size = new System.Drawing.Size(173, 16);
            this.vCheckBoxAP.TabIndex = 11;
            this.vCheckBoxAP.Text = "&Afficher les profils hors-site";
            this.vToolTip.SetToolTip(this.vCheckBoxAP, "");
            this.vCheckBoxAP.UseVisualStyleBackColor = false;
            this.vCheckBoxAP.CheckedChanged += new System.EventHandler(this.vCheckBoxAP_CheckedChanged);
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "PasswordProfil32";
            this.vPictureBox1.Location = new System.Drawing.Point(13, 10);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(50, 40);
            this.vPictureBox1.TabIndex = 2;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vListView1
            // 
            this.vListView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vListView1.ColorGrille = System.Drawing.Color.LightGray;
            this.vListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.vListView1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vListView1.FullRowSelect = true;
            this.vListView1.HeaderImageList = null;
            this.vListView1.HideSelection = false;
            this.vListView1.LargeImageList = this.ListProfilIcons;
            this.vListView1.Location = new System.Drawing.Point(239, 38);
            this.vListView1.MultiSelect = false;
            this.vListView1.Name = "vListView1";
            this.vListView1.Size = new System.Drawing.Size(331, 222);
            this.vListView1.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vListView1, "");
            this.vListView1.UseCompatibleStateImageBehavior = false;
            this.vListView1.DoubleClick += new System.EventHandler(this.vListView1_DoubleClick);
            this.vListView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vListView1_MouseMove);
            this.vListView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.vListView1_KeyPress);
            // 
            // ListProfilIcons
            // 
            this.ListProfilIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ListProfilIcons.ImageSize = new System.Drawing.Size(48, 48);
            this.ListProfilIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // vExplainations1
            // 
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vExplainations1.ForeColor = System.Drawing.Color.DarkOrange;
            this.vExplainations1.Location = new System.Drawing.Point(16, 56);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(208, 32);
            this.vExplainations1.TabIndex = 4;
            this.vExplainations1.Text = "LocatedServer";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(16, 161);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(216, 40);
            this.vLabel3.TabIndex = 10;
            this.vLabel3.Text = "Si vous êtes de passage sur le site et que vous souhaitez travailler sur un profi" +
                "l non listé ci-contre, cochez la case suivante :";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vRepList
            // 
            this.vRepList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vRepList.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vRepList.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vRepList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vRepList.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vRepList.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vRepList.FormattingEnabled = true;
            this.vRepList.Location = new System.Drawing.Point(301, 12);
            this.vRepList.Name = "vRepList";
            this.vRepList.Size = new System.Drawing.Size(216, 21);
            this.vRepList.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRepList, "");
            this.vRepList.SelectedIndexChanged += new System.EventHandler(this.vRepList_SelectedIndexChanged);
            this.vRepList.Validated += new System.EventHandler(this.vRepList_Validated);
            // 
            // vLabelRep
            // 
            this.vLabelRep.AutoSize = true;
            this.vLabelRep.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelRep.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelRep.Location = new System.Drawing.Point(246, 15);
            this.vLabelRep.Name = "vLabelRep";
            this.vLabelRep.Size = new System.Drawing.Size(49, 13);
            this.vLabelRep.TabIndex = 1;
            this.vLabelRep.Text = "Service :";
            this.vToolTip.SetToolTip(this.vLabelRep, "");
            // 
            // vPBCertif
            // 
            this.vPBCertif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPBCertif.BackColor = System.Drawing.SystemColors.Control;
            this.vPBCertif.ImageFromIconPack = "licence";
            this.vPBCertif.Location = new System.Drawing.Point(523, 12);
            this.vPBCertif.Name = "vPBCertif";
            this.vPBCertif.Size = new System.Drawing.Size(24, 21);
            this.vPBCertif.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.vPBCertif.TabIndex = 15;
            this.vPBCertif.TabStop = false;
            this.vToolTip.SetToolTip(this.vPBCertif, "");
            this.vPBCertif.DoubleClick += new System.EventHandler(this.vPictureBox2_DoubleClick);
            // 
            // pieChartCtrl
            // 
            this.pieChartCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pieChartCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.pieChartCtrl.Location = new System.Drawing.Point(268, 114);
            this.pieChartCtrl.Name = "pieChartCtrl";
            this.pieChartCtrl.Size = new System.Drawing.Size(272, 131);
            this.pieChartCtrl.TabIndex = 7;
            this.vToolTip.SetToolTip(this.pieChartCtrl, "");
            this.pieChartCtrl.ToolTips = null;
            // 
            // vLabelInfos
            // 
            this.vLabelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vLabelInfos.BackColor = System.Drawing.SystemColors.Window;
            this.vLabelInfos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabelInfos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInfos.Location = new System.Drawing.Point(265, 48);
            this.vLabelInfos.Name = "vLabelInfos";
            this.vLabelInfos.Size = new System.Drawing.Size(275, 63);
            this.vLabelInfos.TabIndex = 8;
            this.vLabelInfos.Text = "-";
            this.vLabelInfos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vLabelInfos, "");
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelError
            // 
            this.labelError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelError.BackColor = System.Drawing.SystemColors.Window;
            this.labelError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelError.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelError.Location = new System.Drawing.Point(265, 48);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(275, 197);
            this.labelError.TabIndex = 6;
            this.labelError.Text = "-";
            this.labelError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.labelError, "");
            // 
            // vPBNotify
            // 
            this.vPBNotify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPBNotify.BackColor = System.Drawing.SystemColors.Control;
            this.vPBNotify.ImageFromIconPack = "propa_out";
            this.vPBNotify.Location = new System.Drawing.Point(546, 12);
            this.vPBNotify.Name = "vPBNotify";
            this.vPBNotify.Size = new System.Drawing.Size(24, 21);
            this.vPBNotify.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.vPBNotify.TabIndex = 16;
            this.vPBNotify.TabStop = false;
            this.vToolTip.SetToolTip(this.vPBNotify, "");
            // 
            // ConnectionUtilisateur
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(580, 268);
            this.Controls.Add(this.vPBNotify);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.vLabelInfos);
            this.Controls.Add(this.pieChartCtrl);
            this.Controls.Add(this.vPBCertif);
            this.Controls.Add(this.vLabelRep);
            this.Controls.Add(this.vRepList);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vCheckBoxAP);
            this.Controls.Add(this.vListView1);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MustBeHidden = false;
            this.Name = "ConnectionUtilisateur";
            this.SauvePos = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Authentification utilisateur...";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.ConnectionUtilisateur_Load);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vPBCertif)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vPBNotify)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Used with BeginInvoke to run UpdateInterface on the UI thread from SureConnect.
        /// </summary>
        private delegate void InvokeHandler();
        private delegate void InvokeHandlerWithArgs(string Salt);
        #endregion

        /// <summary>
        /// Mise à jour de l'interface
        /// </summary>
        private void UpdateInterface()
        {
            #region Mise à jour des labels informatifs

            try
            {
                // Paired with the ResumeLayout in finally, so the layout is resumed even if a step
                // throws.
                SuspendLayout();
                // All three panels are hidden first, then the switch shows the ones for the
                // current mode.
                labelError.Visible = false;
                pieChartCtrl.Visible = false;
                vLabelInfos.Visible = false;
                switch (_Display)
                {
                    case ShowType.Progress:
                        // Decimal division, so a percentage of 25 gives slices 0.25 and 0.75
                        // instead of 0 and 1.
                        pieChartCtrl.Values = new decimal[] { _DisplayPiePerc / 100.0M, 1 - _DisplayPiePerc / 100.0M };
                        pieChartCtrl.Visible = true;
                        vLabelInfos.Text = _DisplayPieTxt;
                        vLabelInfos.Visible = true;
                        pieChartCtrl.Refresh();
                        break;
                    case ShowType.Error:
                        labelError.Visible = true;
                        break;
                }
                // _CurrentHost is "host:port" from the last SureConnect, or empty after a failed
                // connection.
                if (_CurrentHost != "")
                {
                    vExplainations1.Text = LoadPack.StringFormat("Vous affichez les profils de\n{0}", _CurrentHost);
                    vPBNotify.Visible = true;
                }
                else
                {
                    vExplainations1.Text = LoadPack.Translate("Vous n'affichez les profils d'aucun service pour le moment.");
                    vPBNotify.Visible = false;
                }
                if (_CurrentCertificate != null)
                {
                    vPBCertif.ImageFromIconPack = "licence";
                    vToolTip.SetToolTip(vPBCertif, LoadPack.StringFormat("Authentifié par {0}", X509Utils.GetCertIssuerName(_CurrentCertificate)));
                }
                else
                {
                    vPBCertif.ImageFromIconPack = "Annuler";
                    vToolTip.SetToolTip(vPBCertif, LoadPack.Translate("Site non authentifié"));
                }
                // When no host is known, the icon itself is hidden by the branch above.
                if (_RepSupNextDate <= DateTime.Now && _CurrentHost != "")
                {
                    vPBNotify.ImageFromIconPack = "propa_in";
                    vToolTip.SetToolTip(vPBNotify, LoadPack.Translate("Actuellement connecté au réseau de réplication"));
                }
                else
                {
                    vPBNotify.ImageFromIconPack = "propa_out";
                    // The wait is _RepSupNextDate minus now, formatted by LoadPack.FormatDuration.
                    vToolTip.SetToolTip(vPBNotify, LoadPack.Translate("Actuellement déconnecté du service superviseur.") +
                        "\n" + LoadPack.StringFormat("Raison: {0}", _RepSupLastErrMsg) +
                        "\n" + LoadPack.StringFormat("Prochaine tentative de reconnexion dans {0}", LoadPack.FormatDuration(_RepSupNextDate - DateTime.Now)));
                }

            #endregion

                // Locked because GetProfiles_Thread fills the same list on a worker thread.
                lock (Profils)
                {
                    vListView1.Items.Clear();
                    foreach (RepProfil P in Profils)
                    {
                        if (P.No_Profil == "") continue; // Si le profil n'est pas nommé, ne pas l'afficher (impossible à choisir)
                        // Filtre si c'est un profil hors-site si l'utilisateur ne veut pas
                        if ((P.Properties & RepProfilAttribute.LocalProfil) > 0 || (((P.Properties & RepProfilAttribute.LocalProfil) == 0) && vCheckBoxAP.Checked))
                        {
                            // An item is shown when the profile is local, or when it is off-site
                            // and vCheckBoxAP is checked.
                            ListViewItem nProfil = new ListViewItem(FormatString.StylePrenom(P.CompleteName));
                            string typeProfil = "";
                            // Each TokenKind maps to one of the fixed image indexes loaded in
                            // Initialize, and any other kind falls back to caisse at 0.
                            switch (P.TokenKind)
                            {
                                case IOLicence.TokenKind.Consultation:
                                    typeProfil = LoadPack.Translate("Profil de consultation");
                                    nProfil.ImageIndex = 3;
                                    break;
                                case IOLicence.TokenKind.Central:
                                    typeProfil = LoadPack.Translate("Profil d'administrateur");
                                    nProfil.ImageIndex = 1;
                                    break;
                                case IOLicence.TokenKind.Gestion:
                                    typeProfil = LoadPack.Translate("Profil de gestion");
                                    nProfil.ImageIndex = 5;
                                    break;
                                case IOLicence.TokenKind.Showroom:
                                    typeProfil = LoadPack.Translate("Profil de showroom");
                                    nProfil.ImageIndex = 4;
                                    break;
                                case IOLicence.TokenKind.Console:
                                    typeProfil = LoadPack.Translate("Accès console");
                                    nProfil.ImageIndex = 2;
                                    break;
                                default:
                                    nProfil.ImageIndex = 0;
                                    typeProfil = LoadPack.Translate("Profil de caisse");
                                    break;
                            }
                            // Image du profil si elle existe
                            if (P.ProfilIcon != "")
                            {
                                // A profile's own icon is appended to the image list and replaces
                                // the type icon. A failed image decode keeps the type icon.
                                try
                                {
                                    ListProfilIcons.Images.Add(DalvaFen.StringSQL.ImgFromSQL(P.ProfilIcon));
                                    nProfil.ImageIndex = ListProfilIcons.Images.Count - 1;
                                }
                                catch
                                {
                                }
                            }
                            // The colour checks run in order and each one overwrites the last:
                            // group is violet, off-site is orange, and a profile with no token
                            // left is grey.
                            if ((P.Properties & RepProfilAttribute.IsAGroup) > 0)
                            {
                                nProfil.ForeColor = Color.DarkViolet;
                            }
                            // Profil hors site ?
                            if ((P.Properties & RepProfilAttribute.LocalProfil) == 0)
                            {
                                nProfil.ForeColor = Color.DarkOrange;
                                typeProfil += " " + LoadPack.StringFormat("du site {0}", FormatString.Style(P.SiteName));
                            }
                            // Plus de jeton ?
                            if (P.HaveToken == false)
                            {
                                nProfil.ForeColor = Color.LightGray;
                                typeProfil += " " + LoadPack.Translate("(plus de jetons)");
                            }
                            // Description
                            nProfil.Tag = new TItemExtraInfo(P.CompleteName, typeProfil);
                            vListView1.Items.Add(nProfil);
                        }
                    }
                }
            }
            finally
            {
                // ResumeLayout(true) also runs any layout that was suspended.
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Affiche une aide à droite de la souris quand on pointe dans la liste
        /// </summary>
        private void vListView1_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Returns null when the pointer is not over an item, which clears the tooltip.
                ListViewItem itemsel = vListView1.GetItemAt(e.X, e.Y);
                string ToMonte = "";
                if ((itemsel != null) && (itemsel.Tag != null))
                {
                    ToMonte = itemsel.Text + "\n" + ((TItemExtraInfo)itemsel.Tag).Topic;
                }
                else
                {
                    ToMonte = "";
                }
                // The tooltip is set only when its text changes, so moving over the same item does
                // not set it again.
                if (vToolTip.GetToolTip(vListView1) != ToMonte)
                {
                    vToolTip.SetToolTip(vListView1, ToMonte);
                }
            }
            catch
            {
            }
        }

        private void ConnectionUtilisateur_Load(object sender, EventArgs e)
        {
            // Selecting index 0 raises SelectedIndexChanged, which loads the profiles of the first
            // service.
            if (vRepList.Items.Count > 0) vRepList.SelectedIndex = 0;

            // Démarrage thread annonce
            (new System.Threading.Thread(() =>
            {
                try
                {
                    // Start and Call run on a separate thread. Their exceptions are logged here
                    // because an unhandled exception in a thread would end the process.
                    Announcer.Start();
                    Announcer.Call();
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddError(ex);
                }
            })).Start();
        }

        private void vCheckBoxAP_CheckedChanged(object sender, EventArgs e)
        {
            // A change of the checkbox fetches the list again instead of only redrawing it.
            if (_InterfaceChange == false) GetProfiles();
        }

        /// <summary>
        /// Informations connues à propos du site disponible
        /// </summary>
        string _CurrentHost = "";
        /// <summary>
        /// Null means the site is not authenticated, which UpdateInterface shows with the "Annuler"
        /// icon.
        /// </summary>
        X509Certificate2 _CurrentCertificate = null;

        /// <summary>
        /// Serveur réplication habituel
        /// </summary>
        string _UsualHost = "localhost";
        /// <summary>
        /// Port réplication habituel
        /// </summary>
        int _UsualPort = 2000;

        /// <summary>
        /// Shared with GetProfiles_Thread. Every read or write in this class locks on it.
        /// </summary>
        List<RepProfil> Profils = new List<RepProfil>();

        /// <summary>
        /// Lancement du login
        /// </summary>
        private void Login()
        {
            // Any failure, including SelectedItems[0] when nothing is selected, is swallowed, and
            // no login is attempted.
            SaisieMdP mdp = new SaisieMdP();
            try
            {
                AddOwnedForm(mdp);
                ListViewItem lv = vListView1.SelectedItems[0];
                // Places the password dialog over the item, offset by half the dialog's size.
                mdp.Location = vListView1.PointToScreen(new Point(lv.Bounds.X - mdp.Width / 2, lv.Bounds.Y - mdp.Height / 2));
                vToolTip.SetToolTip(vListView1, "");
                mdp.Profil = ((TItemExtraInfo)lv.Tag).Username;
                mdp.ProfilImg = ListProfilIcons.Images[lv.ImageIndex];
                mdp.ShowDialog(this);
                // Runs after the modal dialog closes whatever its result. ProceedLoginThread
                // ignores a blank password.
                ProceedLogin(((TItemExtraInfo)lv.Tag).Username, mdp.mdp);
            }
            catch
            {
            }
        }

        private void vListView1_DoubleClick(object sender, EventArgs e)
        {
            Login();
        }

        private void vListView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter starts the same login as a double-click.
            if (e.KeyChar == '\r')
            {
                Login();
            }
        }

        #region MAJ liste des profils

        /// <summary>
        /// Obtention de la lsite des profils via le réplicateur
        /// </summary>
        private void GetProfiles()
        {
            // Arrêt du timer
            timer1.Stop();
            // Current profil list has been invalidated
            Traitment TraitPL = new Traitment();
            // Three progress steps: connect, security check, and query.
            TraitPL.Stats.AddStep(new ProgressStep(LoadPack.Translate("Connexion au service de réplication"), LoadPack.Translate("Le programme tente de se connecter au service de réplication sélectionné. Cette opération peut être longue si l'hôte est introuvable sur le réseau.")));
            TraitPL.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification de sécurité"), LoadPack.Translate("Le programme est en train de tenter de s'assurer que le serveur de réplication est bien celui qu'il prétend être...")));
            TraitPL.Stats.AddStep(new ProgressStep(LoadPack.Translate("Interrogation du réplicateur..."), LoadPack.Translate("Le programme est en train de rétribuer la liste des profils disponibles sur le réplicateur")));
            TraitPL.TraitmentProc += new Traitment.TraitmentEventHandler(GetProfiles_Thread);
            TraitPL.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(gp_traitment_TraitmentComplete);
            VForm F = this;
            // A hidden form cannot own the progress display, so the parent form is used instead.
            if (Visible == false) F = myParent;
            lock (Profils)
            {
                // The old list is emptied before the query, so a failed fetch leaves nothing on
                // screen.
                Profils.Clear();
            }
            TraitPL.BeginExecute(F);
        }

        private void GetProfiles_Thread(Traitment Source, ProgressStats ProgressView)
        {
            OpenConfig OC = new OpenConfig();
            RepStream rl = null;
            try
            {
                // An empty username makes _SureConnect open a separate RepStream rather than the
                // shared replicator link.
                rl = SureConnect(Source, "", "", OC);
                // Each string in StringDatas holds the XML of one RepProfil.
                RepMessage answer = rl.Send(Source, "profiles");
                if (answer.AnswerCode == RepProtocol.OK)
                {
                    lock (Profils)
                    {
                        Profils.Clear();
                        foreach (string strprofil in answer.StringDatas)
                        {
                            Profils.Add(SerializableXml<RepProfil>.LoadFromXML(new System.IO.StringReader(strprofil)));
                        }
                    }
                }
                else
                {
                    // This error maps onto the case in gp_traitment_TraitmentComplete that offers
                    // a database restore.
                    if (answer.AnswerCode == RepProtocol.ServiceBaseFatalError)
                        throw new UEG_Exception(33554614);
                    else
                        throw new Exception(answer.StrErr);
                }
            }
            catch (UEG_Exception ex)
            {
                switch (ex.UError.IdErr)
                {
                    case 33554491: // No certificate error
                        // The OpenConfig is passed back so the completion handler can read
                        // MagicNumber and KnownNUR to install a licence.
                        Source.ContextReturnData = OC;
                        break;
                }
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with a fixed id, so the completion handler shows
                // its message in the default branch.
                throw new UEG_Exception(ex, 33554542);
            }
            finally
            {
                // The link is used for one query and then closed, whatever the outcome.
                if (rl != null) rl.Close();
            }
        }

        /// <summary>
        /// True while the restore question is on screen, so a second error does not ask again.
        /// </summary>
        bool _UrgencyProposition = false;
        /// <summary>
        /// Set while the restore window is open and cleared by its ApresParentReactive event.
        /// </summary>
        UrgencyMode _UrgencyModeWindow = null;

        private void gp_traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Every error is marked handled here, and the switch below decides how it is
            // displayed.
            ExceptionHandled = true;
            // Each completion starts back in Profils mode, and the error cases below override it.
            _Display = ShowType.Profils;
            if (Error != null)
            {
                lock (Profils)
                {
                    Profils.Clear();
                }
                if (Error is UEG_Exception)
                {
                    UEG_Exception UEG = (UEG_Exception)Error;
                    switch (UEG.UError.IdErr)
                    {
                        case 33554491: // No certificate error
                            OpenConfig conf = (OpenConfig)Source.ContextReturnData;
                            bool ContinueSearch = false;
                            // Only the first caller flips the flag and opens the licence box.
                            // While that box is open, later certificate errors show their text
                            // instead. install_licence_Closed resets the flag.
                            lock (_licenceMutex)
                            {
                                ContinueSearch = !_licenceShowned;
                                _licenceShowned = true;
                            }
                            if (ContinueSearch)
                            {
                                InstallLicence(conf.MagicNumber, conf.KnownNUR);
                            }
                            else
                            {
                                // Erreur avec licence
                                _Display = ShowType.Error;
                                labelError.Text = UEG.Message;
                                if (UEG.InnerException != null)
                                    labelError.Text += "\n" + UEG.InnerException.Message;
                            }
                            break;
                        case 33554592: // En cours de maintenance
                            _Display = ShowType.Progress;
                            // Convert.ToInt32 of a missing (null) Progression entry gives 0, so
                            // the pie then shows nothing done.
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de réaliser une opération de maintenance. Pour sécuriser l'opération, il est momentanément injoignable jusqu'à la fin du traitement.");
                            // The timer calls SeeProfils after 10 seconds, so the state is queried
                            // again until the service is reachable. The busy-service cases below
                            // work the same way.
                            timer1.Start();
                            break;
                        case 33554590: // En cours de sauvegarde
                            _Display = ShowType.Progress;
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de sauvegarder ses données. Pour sécuriser l'opération, il est momentanément injoignable jusqu'à la fin du traitement.");
                            timer1.Start();
                            break;
                        case 33554591: // En cours de restauration
                            _Display = ShowType.Progress;
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de restaurer une base de données, il est actuellement inutilisable jusqu'à la fin de l'opération.");
                            timer1.Start();
                            break;
                        case 33554596: // Conversion des données
                            _Display = ShowType.Progress;
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de convertir ses données dans un nouveau format, il est actuellement inutilisable jusqu'à la fin de l'opération.");
                            timer1.Start();
                            break;
                        case 33554608: // Rapatriement des données du superviseur
                            _Display = ShowType.Progress;
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de rapatrier les données du serveur superviseur, il est actuellement inutilisable jusqu'à la fin de l'opération.");
                            timer1.Start();
                            break;
                        case 33554609: // Décompression de la base reçue
                            _Display = ShowType.Progress;
                            _DisplayPiePerc = Convert.ToInt32(UEG.Data["Progression"]);
                            _DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de décompresser la base de donnée reçue, il va procéder à son installation.");
                            timer1.Start();
                            break;
                        case 33554614: // Base de données corrompue
                            // Asks only when no restore window is open and no question is pending.
                            if (_UrgencyModeWindow == null && _UrgencyProposition == false)
                            {
                                _UrgencyProposition = true;
                                try
                                {
                                    if (MessageBox.Show(LoadPack.Translate("La base de données de ce service de réplication principal n'est pas intègre et est inutilisable.\nSouhaitez-vous la restaurer ?"), UEG.UError.Titre, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                                    {
                                        _UrgencyModeWindow = new UrgencyMode();
                                        // The restore window connects to the announce's SenderIP
                                        // rather than its hostname.
                                        _UrgencyModeWindow.Host = CurrentRep.SenderIP;
                                        _UrgencyModeWindow.Port = CurrentRep.Port;
                                        _UrgencyModeWindow.ApresParentReactive += delegate(object sender, EventArgs e)
                                        {
                                            _UrgencyModeWindow = null;
                                        };
                                        _UrgencyModeWindow.ShowOwned(this);
                                    }
                                }
                                finally 
                                {
                                    // Cleared once the question is answered. An open restore
                                    // window is still tracked through _UrgencyModeWindow.
                                    _UrgencyProposition = false;
                                }
                            }
                            break;
                        default:
                            // Erreur inconnue
                            _Display = ShowType.Error;
                            labelError.Text = UEG.Message;
                            if (UEG.InnerException != null)
                                labelError.Text += "\n" + UEG.InnerException.Message;
                            break;
                    }
                }
                else
                {
                    _Display = ShowType.Error;
                    labelError.Text = Error.Message;
                }
            }
            // Runs for success and failure alike, redrawing the list and the chosen mode.
            UpdateInterface();
        }

        #endregion

        #region Choix numéro de caisse

        /// <summary>
        /// Returns the till number picked in CaisseBinder, or 0 on cancel. _SureConnect then stops
        /// with a RepCaisseBindException.
        /// </summary>
        private static object AskForCaisse(RepStream Link, params object[] args)
        {
            CaisseBinder f = new CaisseBinder();
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return f.NoCaisse;
            }
            return 0;
        }

        private static object AskForDuplicateCaisse(RepStream Link, params object[] args)
        {
            // args[0] is the owner form. Yes returns true, which makes _SureConnect force the
            // number onto this machine.
            if (MessageBox.Show((VForm)args[0],
                LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter a répondu que le numéro de caisse que vous souhaitez attribuer à cette machine est déjà pris.") + " " +
                LoadPack.StringFormat("Souhaitez-vous réellement assigner ce numéro à cette machine ou bien préférez vous attribuer un autre numéro ?", Link.Host),
                "Attention! Numéro de caisse déjà attribué !",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared signature that lets Parent.Invoke run these dialogs on the UI thread while the
        /// connection runs on a worker.
        /// </summary>
        delegate object AskInConnection(RepStream Link, params object[] args);

        /// <summary>
        /// Affichage de validation de certificat
        /// </summary>
        private static object AskForCertificate(RepStream Link, params object[] args)
        {
            try
            {
                CertificatValidation cv = new CertificatValidation((X509Certificate2)args[0]);
                if (cv.ShowDialog() == DialogResult.OK)
                {
                    // _SureConnect reads the choice: 0 or 3 cancel, 1 ignores the certificate for
                    // this connection, and 2 saves it (below) and retries.
                    int result = cv.Choice;
                    if (result == 2)
                    {
                        RepStream.ValidateCertificate((X509Certificate2)args[0], "local/server-keys.xml");
                    }
                    return result;
                }
            }
            catch (Exception exi)
            {
                RensarenLogs.logs.AddError(exi);
            }
            // A dialog that is not confirmed, or one that fails, returns 0, which cancels the
            // connection.
            return 0;
        }

        #endregion

        private RepStream SureConnect(Traitment ConnectTraitment, string Username, string Password, OpenConfig OpenConf)
        {
            RepStream rs = null;
            try
            {
                string MultiHosts = CurrentRep.GetHostsList();
                // An announce without hosts fails before any network attempt.
                if (MultiHosts == "") throw new Exception(LoadPack.Translate("Hôte inconnu"));
                _SureConnect(this, ConnectTraitment, MultiHosts, Username, Password, OpenConf, out rs);
            }
            finally
            {
                // Runs on success and failure. A failed connection clears the host, certificate
                // and supervisor state so the window shows no service.
                if (rs != null && rs.CurrentService != null)
                {
                    _CurrentHost = String.Format("{0}:{1}", rs.CurrentService.HostName, rs.Port);
                    _CurrentCertificate = rs.ServiceCertificate;
                    _RepSupLastErrMsg = rs.RepSupLastConnectError;
                    _RepSupNextDate = rs.RepSupLastDateReconnect;
                }
                else
                {
                    _CurrentHost = "";
                    _CurrentCertificate = null;
                    _RepSupLastErrMsg = "";
                    _RepSupNextDate = DateTime.Now;
                }
                // SureConnect runs on a worker thread, so the redraw is queued to the UI thread,
                // and only while the form is shown.
                if (Visible) BeginInvoke(new InvokeHandler(UpdateInterface));
            }
            return rs;
        }

        /// <summary>
        /// Logs in to a given host and port without this window. The VNWURL text is used as a
        /// one-host list, and the resulting connector is not kept here.
        /// </summary>
        public static void Connect(VForm Parent, string Hostname, int Port, string Username, string Password)
        {
            Traitment tr = GetLoginTraitment();
            tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                RepStream Connector = null;
                NetworkLayer.Utilitaires.VNWURL url = new NetworkLayer.Utilitaires.VNWURL();
                url.Host = Hostname;
                url.Port = (ushort)Port;
                _SureConnect(Parent, Source, url.ToString(false), Username, Password, null, out Connector);
            };
            tr.BeginExecute(Parent);
        }

        /// <summary>
        /// Connexion à partir de CurrentRep
        /// </summary>
        private static void _SureConnect(VForm Parent, Traitment ConnectTraitment, string MultiHosts, string Username, string Password, OpenConfig OpenConf,
            out RepStream Connector)
        {
            // Loops until an attempt ends without a retryable error. A non-retryable error leaves
            // the method by exception.
            Connector = null;
            if (OpenConf == null) OpenConf = new OpenConfig();
            bool tryAgain = true;
            while (tryAgain)
            {
                // Checked at the start of each attempt so the user can cancel between retries.
                ConnectTraitment.CancelCheck();
                tryAgain = false;
                object locker = new object();
                try
                {
                    lock (locker)
                    {
                        // A login reuses the shared SGBDM.Replicateur, with its id file stored
                        // next to the executable, and closes it before reopening.
                        if (Username != "")
                        {
                            Connector = SGBDM.Replicateur;
                            Connector.OverrideIdFilename = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "computer-id";
                            Connector.Close();
                            // Compression stays off unless ParamsRepLinkActivateZip is set.
                            Connector.DisableZipping = !CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
                            Connector.OpenMultiHosts(ConnectTraitment, MultiHosts, Username, Password, OpenConf);
                        }
                        else
                        {
                            // On a retry, Connector still holds the stream from the failed
                            // attempt, which is closed before a new one is made.
                            if (Connector != null)
                            {
                                Connector.Close();
                            }
                            Connector = new RepStream();
                            Connector.DisableZipping = !CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
                            Connector.OpenMultiHosts(ConnectTraitment, MultiHosts, "", "", OpenConf);
                        }
                    }
                }
                catch (RepCaisseBindException)
                {
                    // Demande où se trouve la caisse
                    tryAgain = true;
                    // Example: with no number yet, the user is asked for one (say 4). If the
                    // service rejects 4, the user is asked whether to force it: Yes retries with
                    // force_register, No asks for another number.
                    OpenConf.force_register = false;
                    if (OpenConf.no_caisse != 0)
                    {
                        // Numéro de caisse déjà attribué
                        OpenConf.force_register = (bool)Parent.Invoke(new AskInConnection(AskForDuplicateCaisse), Connector, new object[] { Parent });
                    }
                    if (OpenConf.force_register == false)
                    {
                        // Afichage connexion de caisse
                        OpenConf.no_caisse = (int)Parent.Invoke(new AskInConnection(AskForCaisse), Connector, new object[0]);
                        // A cancelled number prompt ends the loop with a RepCaisseBindException.
                        if (OpenConf.no_caisse == 0) throw new RepCaisseBindException();
                    }
                }
                catch (UEG_Exception UEG)
                {
                    if (UEG.UError.IdErr == 33554578)
                    {
                        // Asks on the UI thread about the certificate the service presented.
                        int result = (int)Parent.Invoke(new AskInConnection(AskForCertificate), Connector, new object[] { Connector.ServiceCertificate });
                        // Annulation
                        if (result == 0 || result == 3) throw UEG;
                        // Choice 2 needs no flag because AskForCertificate already saved the
                        // certificate before the retry.
                        if (result == 1) OpenConf.ignore_certificate = true;
                        tryAgain = true;
                    }
                    else if (UEG.UError.IdErr == 33554592 && Username != "") // En cours de maintenance
                    {
                        // The current step's title and description are swapped for a waiting
                        // message and restored after a 5 s wait (50 sleeps of 100 ms, each
                        // followed by a cancel check). Without a username the error propagates,
                        // and the profile view shows the pie instead.
                        string olderDesc = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
                        string oDesc = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
                        ConnectTraitment.Stats.Invalidate();
                        // Attente de 5 secondes avant de réessayer
                        for (int i = 0; i < 50; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            ConnectTraitment.CancelCheck();
                        }
                        tryAgain = true;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = olderDesc;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = oDesc;
                        ConnectTraitment.Stats.Invalidate();
                    }
                    else if (UEG.UError.IdErr == 33554596 && Username != "") // En cours de conversion des données
                    {
                        // Same wait-and-retry as the maintenance case, for a data conversion.
                        string olderDesc = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
                        string oDesc = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
                        ConnectTraitment.Stats.Invalidate();
                        // Attente de 5 secondes avant de réessayer
                        for (int i = 0; i < 50; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            ConnectTraitment.CancelCheck();
                        }
                        tryAgain = true;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = olderDesc;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = oDesc;
                        ConnectTraitment.Stats.Invalidate();
                    }
                    else
                        throw UEG;
                }
            }
        }

        #region Installation de Licence SiteMaster

        public void InstallLicence(string Salt, int oldNUR)
        {
            // The licence box gets the current service's hosts together with the salt and old
            // number from the failed connection.
            Rensaren.Utilitaires.LicenceBox lb = new Rensaren.Utilitaires.LicenceBox(CurrentRep.GetHostsList(), Salt, oldNUR);
            lb.Owner = this;
            // The box is shown modeless, and the Closed handler frees the flag and reloads
            // profiles on OK.
            lb.Closed += new EventHandler(install_licence_Closed);
            lb.ShowOwned();
        }

        /// <summary>
        /// Guards _licenceShowned, which is read and written from the completion handler and from
        /// the licence box's Closed event.
        /// </summary>
        private readonly object _licenceMutex = new object();
        bool _licenceShowned = false;

        void install_licence_Closed(object sender, EventArgs e)
        {
            lock (_licenceMutex)
            {
                // Frees the flag so a later certificate error can open the licence box again.
                _licenceShowned = false;
            }
            System.Windows.Forms.Form f = (sender as System.Windows.Forms.Form);
            // Only an OK result reloads the profile list from the service.
            if (f.DialogResult == DialogResult.OK)
            {
                GetProfiles();
            }
        }
        #endregion

        /// <summary>
        /// Annonceur
        /// </summary>
        NewAnnouncer Announcer = new NewAnnouncer(RensarenLogs.logs);

        /// <summary>
        /// Date de démarrage de la fenêtre
        /// </summary>
        DateTime _BeginWindow = DateTime.Now;

        /// <summary>
        /// Réplicateur actuellement sélectionné
        /// </summary>
        Announce CurrentRep = null;

        #region Connexion utilisateur

        /// <summary>
        /// Thread de login
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="ProgressView"></param>
        private void ProceedLoginThread(Traitment Source, ProgressStats ProgressView)
        {
            // ContextData holds the username and password passed to BeginExecute in ProceedLogin,
            // in that order.
            string Username = (string)(((Object[])Source.ContextData)[0]);
            string MdP = (string)(((Object[])Source.ContextData)[1]);
            // With a blank password nothing is done, so the completion sees no error but no
            // authenticated link, and the form stays open.
            if (MdP.Trim() != "")
            {
                // Locks the form so two logins do not run SureConnect at the same time.
                lock (this)
                {
                    SureConnect(Source, Username, MdP, null);
                }
            }
        }

        private static Traitment GetLoginTraitment()
        {
            // Five progress steps that follow a full login: connect, security check,
            // authentication, update check and profile settings.
            Traitment tr = new Traitment();
            tr.Title = LoadPack.Translate("Connexion au service...");
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Connexion au service de réplication"), LoadPack.Translate("Le programme tente de se connecter au service de réplication sélectionné. Cette opération peut être longue si l'hôte est introuvable sur le réseau.")));
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification de sécurité"), LoadPack.Translate("Le programme est en train de tenter de s'assurer que le serveur de réplication est bien celui qu'il prétend être...")));
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Authentification"), LoadPack.Translate("Connexion établie, une demande d'authentification utilisateur à ce réplicateur est en cours...")));
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Recherche de mise à jour"), LoadPack.Translate("Le programme s'assure que vous utilisez une version compatible avec celle du service de réplication, et procède à la mise à jour au besoin...")));
            tr.Stats.AddStep(new ProgressStep(LoadPack.Translate("Retrait des paramètres utilisateur"), LoadPack.Translate("Vos données de profil (thème graphique, couleurs, réglages personnalisés) sont en cours de téléchargement.")));
            tr.QuietTime = 10;
            return tr;
        }

        /// <summary>
        /// Effectue le login et connexion
        /// </summary>
        /// <param name="Username">Nom d'utilisateur</param>
        /// <param name="MdP">Mot de passe</param>
        private void ProceedLogin(string Username, string MdP)
        {
            Traitment tr = GetLoginTraitment();
            tr.TraitmentProc += new Traitment.TraitmentEventHandler(ProceedLoginThread);
            tr.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(login_TraitmentComplete);
            VForm F = this;
            if (Visible == false) F = myParent;
            // Username and MdP become Source.ContextData for ProceedLoginThread.
            tr.BeginExecute(F, Username, MdP);
        }

        private void login_TraitmentComplete(Traitment Source, Exception ex, ref bool Handled)
        {
            if (ex == null)
            {
                // The form closes only once the shared link reports the Authentificated flag.
                // Errors are not marked handled here.
                if ((SGBDM.Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
                {
                    Close();
                }
            }
        }

        #endregion

        private void vPictureBox2_DoubleClick(object sender, EventArgs e)
        {
            X509Certificate2 cert = _CurrentCertificate;
            // Nothing happens when no certificate is known.
            if (cert != null) X509Certificate2UI.DisplayCertificate(cert);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Retries the current service while it reported a long operation.
            SeeProfils();
        }

        private void vRepList_Validated(object sender, EventArgs e)
        {
            // Same check as on selection, for text typed into the combo box once focus leaves it.
            if (CurrentRep == null || !CurrentRep.IsSameHost(GetSelectedRep())) SeeProfils();
        }
    }
}
