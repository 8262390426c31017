/*
 * Adds the system menu, new-message alerts and general options to the plugin framework. A full
 * Registering hooks the replication client. Each NEWMSG notice reaches NewMsgAlerter, which either
 * posts DisplayNewMsg to the main window's thread or, while no profile is logged in, parks the
 * count in _PreLoginMsg. AfterLogin then posts the parked count, and BeforeDisconnect drops it.
 * GetEntries builds the menu and keeps the mail entry in _MailPluginEntry, which DisplayNewMsg
 * badges and NewSessionStarted launches. SetParamsList declares the options, and ApplyParams
 * applies them to the notification icon, the direct-print display, the icon pack and the logs
 * layer.
 */
using System;
using ObnoTor;
using Parametre;
using RepClient;
using IMailer;
using TemplateObjet;
using NetworkLayer.Comm;
using logger;
using IOLicence;
using System.Reflection;
using System.Windows.Forms;
using LoadResources;
using LienSGBDM;
using ExtractionWindow;
using PlugIns;
using Rensaren.Configuration;
using Rensaren.Utilitaires;
using System.Drawing;
using TemplateObjet.ParamsControl;
using ParamsControl = TemplateObjet.ParamsControl;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;

namespace Rensaren
{
    public class MasterPlugin : PlugIns.Plugin
    {
        /// <summary>
        /// Signature used to run DisplayNewMsg on the main window's thread through BeginInvoke.
        /// </summary>
        private delegate void MsgDisplayer( int NbMsg );
        /// <summary>
        /// Set by GetEntries; null until the menu entries have been built.
        /// </summary>
        private PlugIns.PluginEntry _MailPluginEntry = null;
        /// <summary>
        /// Message count received while no profile was logged in; 0 means nothing is waiting.
        /// </summary>
        private int _PreLoginMsg = 0;

        /// <summary>
        /// Latest count from a NEWMSG notice; NewSessionStarted reads it and resets it to 0.
        /// </summary>
        private int LastNbMessages = 0;

        protected override int GetPriority()
        {
            return 100;
        }

        protected override string GetName()
        {
            return "system";
        }

        public override void Registering(PlugIns.PluginManager Manager, bool FullRegister)
        {
            // The base registration runs in both modes, but only a full registration subscribes to
            // the replication client, so a partial one sets up no message alerts.
            base.Registering (Manager, FullRegister);

            if (FullRegister)
            {
                SGBDM.Replicateur.InterceptNotice("NEWMSG",new NetworkNoticeHandler(NewMsgAlerter));
                SGBDM.Replicateur.AfterLogin += new RepClientLoginEventHandler(Replicateur_AfterLogin);
                SGBDM.Replicateur.BeforeDisconnect += new RepClientEventHandler(Replicateur_BeforeDisconnect);
            }
        }

        #region Gestion du login
        /// <summary>
        /// Drops a count parked before login, so it is not shown after the next login.
        /// </summary>
        private void Replicateur_BeforeDisconnect(RepClient.RepStream Replicateur)
        {
            _PreLoginMsg = 0;
        }

        private void Replicateur_AfterLogin(TemplateObjet.ProgressTraitment Traitment, RepClient.RepStream Replicateur, RepClient.RepMessaging.RepConnectedUser Infos)
        {
            // Shows the count parked while logged out, then clears it so a later login does not
            // show it again; BeginInvoke returns without waiting for the display.
            if (_PreLoginMsg > 0)
            {
                ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke(new MsgDisplayer(DisplayNewMsg), new object[] { _PreLoginMsg });
                _PreLoginMsg = 0;
            }
        }
        #endregion

        #region Nouveaux messages
        /// <summary>
        /// The notice body is the unread count as decimal text: Convert.ToInt32 throws
        /// FormatException on other text and returns 0 for null. The method returns false in every
        /// case.
        /// </summary>
        private bool NewMsgAlerter( TALDABEXClient Client, string NoticeHead, string NoticeMsg )
        {
            LastNbMessages = Convert.ToInt32(NoticeMsg);

            // With no logged-in profile the alert is deferred until login, and only the latest
            // count is kept. A count of zero shows no alert but clears the badge on the mail
            // entry, or the count still waiting for login.
            if ((SGBDM.Replicateur.CurrentUser != null)&&(SGBDM.Replicateur.CurrentUser.No_Profil != ""))
            {
                // Posted rather than called here, so the alert window and the badge update run on
                // the main window's thread.
                ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke(new MsgDisplayer(DisplayNewMsg), new object[] { LastNbMessages });
            }
            else
            {
                _PreLoginMsg = LastNbMessages;
            }

            return false;
        }

        /// <summary>
        /// Example: NbMsg 1 gives the translated singular text, and NbMsg 3 gives the plural text
        /// formatted with 3. A value of 0 or less shows no alert but still empties the mail entry's
        /// badge.
        /// </summary>
        private void DisplayNewMsg( int NbMsg )
        {
            if (NbMsg > 0)
            {
				string Message = "";
				if (NbMsg < 2)
					Message = LoadResources.LoadPack.Translate("Vous avez un nouveau message");
				else
					Message = LoadResources.LoadPack.StringFormat("Vous avez {0} nouveaux messages",NbMsg);
				// The alert uses the "mail" icon and lasts for the current user's
				// AlertDurationSec; the window object is not kept here.
				new GeneralAlertWindow("mail",
								Message,
								Parametre.CurrentUser.Params.Comportement.AlertDurationSec);
            }

            // Before GetEntries has run there is no mail entry, so the badge update is skipped.
            if (_MailPluginEntry != null)
            {
                PlugIns.PluginEntry.CustomInfosEventArgs args = new PlugIns.PluginEntry.CustomInfosEventArgs();
                if (NbMsg > 0)
                    args.TextInfos = NbMsg.ToString();
                else
                    args.TextInfos = "";

                _MailPluginEntry.PostCustomInfos(args);
            }
        }
        #endregion

        /// <summary>
        /// After the base handling, opens the mailbox if the last notice reported unread messages,
        /// then clears the count so a later session does not reopen it.
        /// </summary>
        public override void NewSessionStarted()
        {
            base.NewSessionStarted ();
            
            if (LastNbMessages > 0)
                _MailPluginEntry.Launch();

            LastNbMessages = 0;
        }

        #region Entrées menu
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Prefix placing each entry under the translated system menu; "|" separates menu
            // levels, which EntreeBarre.ToString also relies on.
            string cSysGroup = LoadResources.LoadPack.Translate("S&ystème") + "|";

            VFormPluginEntry entryFen = new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Fenêtres actives"), "", typeof(FenetreActive), CSTRights.NoRightsNeeded);
            entryFen.EvCreationMenuItem += new EventHandler(FenetreActive.EvCreationMenuItem);

            // Kept in a field so new-message notices can badge and launch it; it requires a
            // connected user.
            _MailPluginEntry = new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Ma messagerie"), "mail", typeof(IMailer.MsgReceiptBox), CSTRights.Connected);

            // The declared size must equal the number of initializers (26) or the code does not
            // compile, so adding or removing an entry means changing the count.
            PlugIns.PluginEntry[] entries = new PlugIns.PluginEntry[26] 
                {
                    entryFen,
                    new PluginMenuSeparator(cSysGroup, CSTRights.NoRightsNeeded),
                    _MailPluginEntry,
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Mes tâches &automatisées..."), "", typeof(CronDesigner.UserCronTab), CSTRights.Admin_TacheCron_Write,CSTRights.Admin_TacheCron_Read),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Changer mon mot de passe"), "", typeof(BaseSetup.Profils.ChangePassword), CSTRights.Connected),
                    new PluginMenuSeparator("", cSysGroup, CSTRights.Connected),
                    new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Paramétrages"), "", typeof(Parametrage.WinParams), CSTRights.Connected), 
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Exportation du thème graphique..."), "", typeof(Parametrage.ExportTheme), CSTRights.ImportExport_Themes),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Importation du thème graphique..."), "", typeof(Parametrage.ImportTheme), CSTRights.ImportExport_Themes),
                    new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Schéma de la réplication"), "", typeof(VisualRepConf), new CSTRights[] {CSTRights.Admin_ViewRep, CSTRights.Admin_ConfigRep}), 
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Informations sur le service de réplication"), "", typeof(WhoisBox), new CSTRights[] {CSTRights.Admin_ViewRep, CSTRights.Admin_ConfigRep}),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Planificateur de déploiement de &jetons"), "", typeof(Parametrage.Replication.TokenPlanner), CSTRights.Admin_ConfigRep),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Structure de la &base"), "", typeof(FormBaseInfo), new CSTRights[] {CSTRights.Admin_ViewRep, CSTRights.Admin_ConfigRep}),
                    new PluginMenuSeparator("", cSysGroup, CSTRights.Admin_ChangeProfils),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Gestion des &groupes d'utilisateurs"),"",typeof(BaseSetup.ParamGroupeProfils),CSTRights.GroupeDroits),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Gestion des &utilisateurs"), "", typeof(BaseSetup.ParamProfils), CSTRights.Admin_ChangeProfils),
                    new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("Gestion des &tâches automatisées..."), "", typeof(CronDesigner.GeneralCronTab), CSTRights.Admin_ChangeProfils),  
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Gestion des listes système"), "", typeof(BaseSetup.Profils.ParamGroupeProfilsSystem), CSTRights.Admin_ChangeProfils),  
                    new PluginMenuSeparator("", cSysGroup, CSTRights.LogApplicatif_Read),                                
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Journaux du système"),"journal_appli",typeof(LogApplicatif.ListeLog),CSTRights.LogApplicatif_Read),
                    new PluginMenuSeparator("", cSysGroup, CSTRights.Connected),
                    new VFormPluginEntry("", cSysGroup + LoadResources.LoadPack.Translate("Documentation &vidéos"), "", typeof(DocsVideo.Windoc), CSTRights.Connected),
                    
                	new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("Se &connecter..."), typeof(ConnectionUtilisateur), false), 
                    new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("Se &déconnecter..."), typeof(DecoClass),false,CSTRights.Connected), 
                    new PluginMenuEntry("", cSysGroup + LoadResources.LoadPack.Translate("&Quitter"),typeof(QuitClass), false),

                    new PluginWindowsAddonTab("BaseSetup.ParamProfilsModif", "vContainer", "-", typeof(CronDesigner.CronTabUserList), CSTRights.Connected )

                };

            return entries;
        }
        #endregion

        #region Paramètres
        /// <summary>
        /// Declares four options: the notification icon at company level, and the icon pack,
        /// toolbar icon size and toolbar composition at user level.
        /// </summary>
        public override void SetParamsList(ParamsControl.ParamsSet Params)
        {
            base.SetParamsList (Params);

            Params.AddParam(new ParamsControl.Param("OptionsGenerales", "GeneralEnableNotifyIcon", LoadResources.LoadPack.Translate("Montrer l'icône de notification"), ParamType.Bool, false, ParamLocation.COMPANY, LoadResources.LoadPack.Translate("Rensaren doit-il apparaître dans la barre des icônes de notifications ?")) );
            Params.AddParam(new ParamsControl.Param("OptionsGenerales", "ParamsIconPack", LoadResources.LoadPack.Translate("Jeu d'icônes"), ParamType.Enum, TypeParametre.IconPacks.Defaut, ParamLocation.User));
            // Barre d'outils de la fenêtre principale (formRensaren.Construct_ToolBar) : taille des icônes, entrées du menu par leur identifiant, une par ligne
            Params.AddParam(new ParamsControl.Param("OptionsGenerales", "ToolBarSize", LoadResources.LoadPack.Translate("Taille des icônes de la barre d'outils"), ParamType.Integer, 32, ParamLocation.User));
            // Choices for ToolBarCompo: each entry from the manager that is a PluginMenuEntry
            // (subclasses included) with a non-empty unique identifier. With no Manager the list
            // stays empty.
            System.Collections.Generic.List<EntreeBarre> Entrees = new System.Collections.Generic.List<EntreeBarre>();
            if (Manager != null)
                foreach (PlugIns.PluginEntry Entree in Manager.GetAllEntries())
                    if (Entree is PluginMenuEntry && Entree.GetUniqueIdentifier() != "")
                        Entrees.Add(new EntreeBarre(Entree));
            Params.AddParam(new ParamsControl.Param("OptionsGenerales", "ToolBarCompo", LoadResources.LoadPack.Translate("Composition de la barre d'outils"), ParamType.ptSortedMultiList, "", ParamLocation.User,
                LoadResources.LoadPack.Translate("Entrées du menu montrées dans la barre d'outils, dans l'ordre"), Entrees.ToArray()));
        }

        /// <summary>
        /// Entrée du menu proposée pour la barre d'outils : la liste des choix la montre par son chemin dans le menu,
        /// ToolBarCompo la retient par son identifiant (PluginManager.GetPluginEntry).
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(EntreeBarre.Identifiant))]
        public class EntreeBarre
        {
            /// <summary>
            /// The wrapped menu entry; it is set once in the constructor.
            /// </summary>
            private readonly PlugIns.PluginEntry _Entree;

            public EntreeBarre(PlugIns.PluginEntry Entree) { _Entree = Entree; }

            /// <summary>
            /// Example: "S&amp;ystème|&amp;Journaux du système" is displayed as "Système › Journaux
            /// du système".
            /// </summary>
            public override string ToString() { return _Entree.Name.Replace("&", "").Replace("|", " › "); }

            public class Identifiant : System.ComponentModel.TypeConverter
            {
                /// <summary>
                /// Ignores DestinationType and returns the entry's identifier string. A Value that
                /// is not an EntreeBarre throws InvalidCastException, and a null one throws
                /// NullReferenceException.
                /// </summary>
                public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext Context, System.Globalization.CultureInfo Culture, object Value, Type DestinationType)
                {
                    return ((EntreeBarre)Value)._Entree.GetUniqueIdentifier();
                }
            }
        }

        public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
        {
            base.ApplyParams (ParamsValues);

            // Assumes the main window is a formRensaren; any other type throws
            // InvalidCastException.
            formRensaren Pol = (formRensaren)(ObnoTor.WindowsManager.Manager.MainWindow);

            // Applied before the icon-pack work, so it takes effect even if that part fails.
            Pol.EnableNotify(ParamsValues.GetBool("GeneralEnableNotifyIcon"));

            // The current direct-print display is cancelled, ended and then begun again against
            // the main window, in this order.
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.SystemCancel();
            
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.EndExecute();
            ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.BeginExecute(WindowsManager.Manager.MainWindow);
            
            try
            {
                string assName = "";

                // Maps the chosen IconPacks value to the assembly named by its
                // IconPackDllAttribute. An undefined value makes GetName return null and GetField
                // throw, and a missing attribute makes the [0] index throw. Both leave assName
                // empty.
                try
                {
                    String objInfo = Enum.GetName(typeof(TypeParametre.IconPacks), ParamsValues.GetValue("ParamsIconPack"));
                    FieldInfo f = typeof(TypeParametre.IconPacks).GetField(objInfo);
                    TypeParametre.IconPackDllAttribute dllAttr = (TypeParametre.IconPackDllAttribute)f.GetCustomAttributes(typeof(TypeParametre.IconPackDllAttribute), false)[0];
                    assName = dllAttr.Assembly;
                }
                catch
                {
                    // L'assembly par défaut sera utilisé.
                }

                // Changes the pack only when an assembly was resolved and it differs from the
                // current one, so reapplying the same options does not reload the icons.
                if ((assName != "")&&(LoadPack.CurrentIconPack != assName))
                {
                    Pol.ChangeIconPack(assName);
                }
            }
            catch(Exception ex)
            {
                // Errors from ChangeIconPack are logged, not rethrown, so the logs layer below is
                // still updated.
                RensarenLogs.logs.AddError(ex);
            }

            Pol.UpdateLogsLayer();
        }
        #endregion
    }
}
