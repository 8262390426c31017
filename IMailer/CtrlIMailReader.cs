/*
 * Displays one stored mail message and offers actions on it. LoadIMail builds a link filter on its
 * first call, then loads the message in a background Traitment, marks it read and looks up the
 * sender's profile icon. On completion it fills the header labels, the browser body, the
 * attachment list and the button states. The buttons wired in Load open a compose window or a move
 * dialog, or run another Traitment that moves the message and then raises OnMsgModification so the
 * host can refresh. Clicks inside the browser are cancelled and then either launch a plugin entry
 * or open externally.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using MelnoBex;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using RepGestionSQL;
using DesignProgress;
using LienSGBDM;
using System.Text.RegularExpressions;
using LoadResources;
using norroZo.IMail;

using PlugIns;
namespace IMailer
{
	public class CtrlIMailReader : MelnoBex.VUserControl
	{
		private MelnoBex.VWebBrowser webBrowser1;
		private MelnoBex.VPanel vPanel2;
		private MelnoBex.VRetractGroup2 vRetractGroup21;
		private MelnoBex.VLabel vLabelDestinataire;
		private MelnoBex.VLabel vLabelExp;
		private MelnoBex.VLabel vLabel2;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VLabel vLabelDateMsg;
		private ListePJ listPJ;
		private System.Windows.Forms.ImageList imageListPJ;
		private MelnoBex.VRetractGroup2 vRetractGroupPJ;
		private MelnoBex.VPictureBox vPictureBoxFrom;
		private VRetractGroupBouton vRetractGroupBoutonPrint;
		private VRetractGroupBouton vRetractGroupBoutonDelete;
		private VRetractGroupBouton vRetractGroupBoutonResend;
		private VRetractGroupBouton vRetractGroupBoutonReplyAll;
		private VRetractGroupBouton vRetractGroupBoutonReply;
		private VRetractGroupBouton vRetractGroupBoutonMove;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CtrlIMailReader()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The control starts empty and hidden until LoadIMail is called.
			NoMessage();

       
			// Overrides the designer icons for these two buttons; UpdateInterface later resets the
			// delete button's icon according to the current folder.
			vRetractGroupBoutonDelete.ImageFromIconPack = "delete_msg";
			vRetractGroupBoutonMove.ImageFromIconPack = "move_msg";
            
		}

		// Utilisis par le filter, pour les liens ouvrant le systeme de return dans la liste
		private RepGestionBase.Utilitaire.FilterBalise _FilterBalise = null;


        /// <summary>
        /// Holds the message from the last load that completed without error. It is assigned in the
        /// completion handler of LoadIMail, not during the background load.
        /// </summary>
        public norroZo.IMail.MetierMsg Email = null;
        /// <summary>
        /// Delegue indiquant au lanceur que le message a ete modifie (lu/non lu, deplace) afin de mettre a jour l'ecran
        /// </summary>
        public delegate void OnMsgModificationHandler(Object sender, MetierMsg e);
		/// <summary>
		/// Raised after a delete or restore finishes, and after a load whose read flag actually
		/// changed.
		/// </summary>
		public CtrlIMailReader.OnMsgModificationHandler OnMsgModification = null;
		/// <summary>
		/// Folder code passed to LoadIMail. It is the source folder for moves, and "TRASH" and
		/// "SENT" change the button states in UpdateInterface.
		/// </summary>
		private string _Directory = "";

		// SUITE A UN PROBLEME DE TIMING J'AI ETE OBLIGE DE PASSER PAR CE DELEGUE
		public EventHandler OnMsgLoaded = null;

		private void CtrlIMailReader_Load(object sender, System.EventArgs e)
		{
			vRetractGroupBoutonPrint.Click += new EventHandler(buttonPrint_Click);
			vRetractGroupBoutonDelete.Click += new EventHandler(vRetractGroupBoutonDelete_Click);
			vRetractGroupBoutonResend.Click += new EventHandler(vRetractGroupBoutonResend_Click);
			vRetractGroupBoutonReplyAll.Click += new EventHandler(vRetractGroupBoutonReplyAll_Click);
			vRetractGroupBoutonReply.Click += new EventHandler(vRetractGroupBoutonReply_Click);
			vRetractGroupBoutonMove.Click += new EventHandler(vRetractGroupBoutonMove_Click);
		}

		/// <summary>
		/// In TRASH the delete button becomes a restore button. Move is disabled in SENT and TRASH,
		/// so a message opened from TRASH shows "Restaurer" and a greyed move button.
		/// </summary>
		private void UpdateInterface()
		{
			if(_Directory == "TRASH")
			{
                vRetractGroupBoutonDelete.Text = LoadPack.Translate("Restaurer");
				vRetractGroupBoutonDelete.ImageFromIconPack = "Restauration";
			}
			else
			{
                vRetractGroupBoutonDelete.Text = LoadPack.Translate("Supprimer");
                vRetractGroupBoutonDelete.ImageFromIconPack = "delete_msg";
			}

			if (_Directory=="SENT" || _Directory=="TRASH")
				vRetractGroupBoutonMove.Enabled = false;
			else
				vRetractGroupBoutonMove.Enabled = true;
		}
        #region Operation sur les messages
        /// <summary>
        /// Opens the move dialog for the current message, seeded with its current folder and owned
        /// by the parent form.
        /// </summary>
        private void vRetractGroupBoutonMove_Click(object sender, EventArgs e)
        {
            MoveMsgTo mvto = new MoveMsgTo(this.Email);

            mvto.CurrentFolder = this._Directory;
            mvto.PrepareBox(LoadResources.LoadPack.Translate("Boîte de réception"));

            mvto.ShowOwned(this.FindForm());
        }
		/// <summary>
		/// The NewMessage flags are (AnswerAll, Reexpedition): reply is (false, false), reply all
		/// is (true, false), resend is (false, true).
		/// </summary>
		private void vRetractGroupBoutonReply_Click(object sender, EventArgs e)
		{
			NewMessage(false, false);
		}

		private void vRetractGroupBoutonReplyAll_Click(object sender, EventArgs e)
		{
			NewMessage(true, false);
		}

		private void vRetractGroupBoutonResend_Click(object sender, EventArgs e)
		{
			NewMessage(false, true);
		}

		/// <summary>
		/// Runs in a Traitment. The direction is chosen by asking the message for its directory
		/// under the current user's profile, not by _Directory: from TRASH it returns to INBOX,
		/// otherwise it goes to TRASH. _Directory is passed as the source folder.
		/// </summary>
		private void vRetractGroupBoutonDelete_Click(object sender, System.EventArgs e)
		{
			Traitment T = new Traitment(LoadResources.LoadPack.Translate("Déplacement du(des) message(s)"));

            T.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                ContexteFrontEnd ContextB = new ContexteFrontEnd(Source);
                if (Email.GetCurrentDirectory(SGBDM.Replicateur.CurrentUser.No_Profil ) == "TRASH")
                    Email.MoveTo(ContextB, _Directory, "INBOX");
                else
                    Email.MoveTo(ContextB, _Directory, "TRASH");
            });
            // Notifies the host whether or not Error is set.
            T.TraitmentComplete+=new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled) {
                if (this.OnMsgModification != null)
                    OnMsgModification(this, this.Email);
            });

            T.BeginExecute(this.FindForm(), new object[]{});
		}
		#endregion


        #region Interaction avec le webControl
		/// <summary>
		/// Prints straight away, with no dialog, unlike Print().
		/// </summary>
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			webBrowser1.Print();

		}
    
		/// <summary>
		/// Clears the labels, the body, the title and the attachments, and hides the header and
		/// attachment groups.
		/// </summary>
		public void NoMessage()
		{
			vRetractGroup21.Title = LoadResources.LoadPack.Translate("Pas de message sélectionné");
            vLabelDateMsg.Text = "";
			webBrowser1.DocumentText = "";
			webBrowser1.Refresh(WebBrowserRefreshOption.Completely);
			vLabelDestinataire.Text ="";
			vLabelExp.Text = "";
			this.Text ="";
			listPJ.ClearAttachments();
			vRetractGroup21.Visible = false;
			vRetractGroupPJ.Visible = false;
		}
	


		private void NewMessage(bool AnswerAll, bool Reexpedition)
		{
			// Opened non-modally and owned by the containing form.
			IMailCompose f = new IMailCompose(Email, AnswerAll, Reexpedition);
			f.Show(this.FindForm());
		}


		public void LoadIMail(string NoMail, string CurrentDir)
		{

			// 1ere operation faire le filtre sur le nb de liens avant de charger les mails
			if(_FilterBalise == null)
			{
				// The filter is built once, on the first call, and reused by every later load.
				SQLDirectReader	FilterReader = new SQLDirectReader(SGBDM.ListeConnexions);
				FilterReader.RawTraitement+=new SQLDirectReader.RawTraitementEventHandler
                    (delegate(SQLDirectReader Reader)
                    {
                        _FilterBalise = new RepGestionBase.Utilitaire.FilterBalise(Reader, 
                            Parametre.CurrentUser.Params, 
                            SGBDM.Replicateur.CurrentRights,
                            System.Windows.Forms.Application.StartupPath);
                    });
				FilterReader.Execute(FindForm());
			}

            // These locals are written by the background procedure and read by the completion
            // handler.
            MetierMsg loadingMail = null;
			Traitment T = new Traitment();
			string exIcon = "";
			// Set before the load runs, so UpdateInterface and later moves use this folder even if
			// the load fails.
			_Directory = CurrentDir;
			bool disableLinks = false;

			T.ContextData = NoMail;
			T.Title = LoadResources.LoadPack.Translate("Chargement du message");
			T.TraitmentProc+=new Traitment.TraitmentEventHandler(
				delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
			  {
			  ContexteFrontEnd ContextA = new ContexteFrontEnd(Source);
                  
                loadingMail = new MetierMsg();
				loadingMail.Load(ContextA, NoMail);

				// MarkReaded returns whether the read flag changed. The value travels through
				// ContextReturnData so the host is notified only on a real change.
				bool Changed = loadingMail.MarkReaded(ContextA);

                // "-1" means no icon was found and the body keeps its plugin links. When an icon
                // is found, disableLinks skips the plugin link transformation.
                exIcon = MetierMsg.LoadProfilIcon(ContextA, loadingMail.SenderName);
				if(exIcon=="-1")
					exIcon="";
				else
					disableLinks=true;
				Source.ContextReturnData = new object[]{Changed};
			  });

             T.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
             {
                 // On error nothing is updated: the previous display and Email stay as they were.
                 if (Error == null)
                 {
                     Email = loadingMail;
                     vRetractGroup21.Title = LoadResources.LoadPack.Translate("Sujet :") + " " + Email.Subject;
                     vLabelDateMsg.Text = Email.DateSent.ToLocalTime().ToLongDateString() + " à " + Email.DateSent.ToLocalTime().ToShortTimeString() + "  ";

                     this._FilterBalise.HyperLiens = false;

                     // If the browser was disposed while the message loaded, the rest is skipped,
                     // including both notifications.
                     if (webBrowser1.IsDisposed)
                         return;

                     if (disableLinks)
                         webBrowser1.DocumentText = _FilterBalise.Changement(Email.HTMLMessageBody);
                     else
                         webBrowser1.DocumentText = TransformPluginsLinks(_FilterBalise.Changement(Email.HTMLMessageBody));


                     // Recipients are joined with " ; ", so two recipients A and B display as "A ;
                     // B" after StylePrenom formats each one.
                     StringBuilder sb = new StringBuilder();
                     foreach (string Dest in Email.GetDestinataires())
                     {
                         if (sb.Length != 0)
                             sb.Append(" ; ");
                         sb.Append(TemplateObjet.API.FormatString.StylePrenom(Dest));
                     }
                     vLabelDestinataire.Text = sb.ToString();

                     vLabelExp.Text = Email.SenderName;

                     if (exIcon == "")
                         vPictureBoxFrom.Image = null;
                     else
                     {
                         // The icon is decoded at the picture box size, 48 by 48.
                         SizeF l_Size = new SizeF(vPictureBoxFrom.Size.Width, vPictureBoxFrom.Size.Height);
                         vPictureBoxFrom.Image = DalvaFen.StringSQL.ImgFromSQL(exIcon, ref l_Size);
                     }

                     this.Text = Email.Subject;


                     // Cleared first so attachments of the previous message never remain.
                     this.listPJ.ClearAttachments();
                     if (Email.HavePJ)
                     {
                         listPJ.AddPiecesJointes(Email.Attachments);
                         vRetractGroupPJ.Visible = true;
                     }
                     else
                         vRetractGroupPJ.Visible = false;

                     vRetractGroup21.Visible = true;
                     UpdateInterface();

                     if (this.OnMsgLoaded != null)
                         this.OnMsgLoaded(this, EventArgs.Empty);

                     // Index 0 holds the boxed Changed value set by the background procedure.
                     if (this.OnMsgModification != null && (bool)Source.ContextReturnDatas[0])
                     {
                         this.OnMsgModification.Invoke(this, loadingMail);
                     }
                 }
             });

             T.BeginExecute(this.FindForm(), new object[] { });
        }

        /// <summary>
        /// Impression du message ouvert a l'aide d'une boite de dialogue propre au systeme
        /// </summary>
        public void Print()
        {
            // Prints through the system print dialog.
            webBrowser1.ShowPrintDialog();


        }

		private void toolStripButtonPrint_Click(object sender, System.EventArgs e)
		{
			webBrowser1.Print();
		}

		/// <summary>
		/// Setting DocumentText loads about:blank, which passes through. Every other navigation is
		/// cancelled. Plugin links are tried first, if the filter exists; otherwise http, https and
		/// mailto links are handed to the shell, and any other scheme is dropped.
		/// </summary>
		private void webBrowser1_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
			if (e.Url.AbsoluteUri == "about:blank")
				return;
			bool l_Handled = false;
			if (_FilterBalise != null)
				l_Handled = LaunchPlugin(e.Url.LocalPath);

			// Ignore tout
			e.Cancel = true;

			if (l_Handled == false && IsExternalLink(e.Url))
				Process.Start(e.Url.ToString());

		}

		/// <summary>
		/// Only http, https and mailto count as external.
		/// </summary>
		private static bool IsExternalLink(Uri Url)
		{
			return Url.Scheme == Uri.UriSchemeHttp
				|| Url.Scheme == Uri.UriSchemeHttps
				|| Url.Scheme == Uri.UriSchemeMailto;
		}

		#region "Plugins I Link"
		/// <summary>
		/// Turns each rensaren tag into an anchor pointing at "/plugins/&lt;href&gt;", which the
		/// Navigating handler then sends to LaunchPlugin. For example, &lt;rensaren
		/// href="Clients"&gt;Voir&lt;/rensaren&gt; becomes &lt;a href="/plugins/Clients"
		/// ...&gt;Voir&lt;/a&gt;.
		/// </summary>
		private static string TransformPluginsLinks(string Message)
		{
			string FMessage = Message;
			// Group 2 is the href value and group 4 the link text. "." does not cross line breaks,
			// so a tag split over lines is left as is. The greedy ".*" makes one match run from
			// the first opening tag to the last closing tag on the same line.
			Regex BaliseLien = new Regex("<rensaren(\\s*)href=[\"](.*)[\"](.*)>(.*)</rensaren>", RegexOptions.IgnoreCase);
			string PluginNom, PluginName;
			foreach (Match m in BaliseLien.Matches(Message))
			{
				if(m.Groups.Count == 5)
				{
					PluginNom = m.Groups[2].Value;
					PluginName = m.Groups[4].Value;

					// Replace swaps every occurrence of the matched text, so identical tags are
					// converted together.
					FMessage = FMessage.Replace(m.Value, "<a href=\"/plugins/" + PluginNom + "\" title='Cliquez sur ce lien pour ouvrir la fenêtre'>" + PluginName + "</a>");
				}
			}
			return FMessage;
		}

		/// <summary>
		/// Looks for a launchable entry that is licensed and allowed for the current user and whose
		/// name does not end with "-". The title is the text after the last '|', with ampersands
		/// removed, so "Gestion|&amp;Clients" matches "/plugins/Clients". The first match is
		/// launched and the method returns true; otherwise it returns false.
		/// </summary>
		private static bool LaunchPlugin(string PluginName)
		{
			if(PluginName.StartsWith("/plugins/"))
			{
				// Replace removes every occurrence of "/plugins/", not only the prefix.
				string sPluginName = PluginName.Replace("/plugins/", "");

				foreach (Plugin l_Plugin in PluginManager.DefaultManager)
					foreach(PluginEntry l_PluginEntry in l_Plugin.PluginEntries)
						if (l_PluginEntry.IsDirectLaunchable() &&
							l_PluginEntry.ControlLicence(SGBDM.Replicateur.CurrentLicence) && 
							l_PluginEntry.ControlRights(SGBDM.Replicateur.CurrentRights)
							)
							if (l_PluginEntry.Name.EndsWith("-") == false) // Exclusion des enregistrements
							{
								string l_Titre = "";
								int l_LastIndex = l_PluginEntry.Name.LastIndexOf('|');
								if (l_LastIndex > -1)
									l_Titre = l_PluginEntry.Name.Substring(l_LastIndex + 1);
								else
									l_Titre = l_PluginEntry.Name;

								l_Titre  = l_Titre.Replace("&", "");
								if (l_Titre == sPluginName)
								{
									l_PluginEntry.Launch();
									return true;
								}
							}

			}
			return false;
		}
		#endregion

        #endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed components are released, and only when disposing is true.
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new MelnoBex.VWebBrowser();
            this.vPanel2 = new MelnoBex.VPanel();
            this.vRetractGroupPJ = new MelnoBex.VRetractGroup2();
            this.listPJ = new IMailer.ListePJ();
            this.vRetractGroup21 = new MelnoBex.VRetractGroup2();
            this.vRetractGroupBoutonPrint = new MelnoBex.VRetractGroupBouton();
            this.vRetractGroupBoutonDelete = new MelnoBex.VRetractGroupBouton();
            this.vRetractGroupBoutonMove = new MelnoBex.VRetractGroupBouton();
            this.vRetractGroupBoutonResend = new MelnoBex.VRetractGroupBouton();
            this.vRetractGroupBoutonReplyAll = new MelnoBex.VRetractGroupBouton();
            this.vRetractGroupBoutonReply = new MelnoBex.VRetractGroupBouton();
            this.vPictureBoxFrom = new MelnoBex.VPictureBox();
            this.vLabelDateMsg = new MelnoBex.VLabel();
            this.vLabelDestinataire = new MelnoBex.VLabel();
            this.vLabelExp = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vLabel1 = new MelnoBex.VLabel();
            this.imageListPJ = new System.Windows.Forms.ImageList(this.components);
            this.vPanel2.SuspendLayout();
            this.vRetractGroupPJ.vPanelContainer.SuspendLayout();
            this.vRetractGroupPJ.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 85);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(796, 130);
            this.webBrowser1.TabIndex = 1;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vPanel2.Controls.Add(this.webBrowser1);
            this.vPanel2.Controls.Add(this.vRetractGroupPJ);
            this.vPanel2.Controls.Add(this.vRetractGroup21);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 0);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(800, 321);
            this.vPanel2.TabIndex = 2;
            // 
            // vRetractGroupPJ
            // 
            this.vRetractGroupPJ.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroupPJ.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroupPJ.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vRetractGroupPJ.Location = new System.Drawing.Point(0, 215);
            this.vRetractGroupPJ.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroupPJ.Name = "vRetractGroupPJ";
            this.vRetractGroupPJ.NePasSauvegarder = true;
            this.vRetractGroupPJ.Size = new System.Drawing.Size(796, 102);
            this.vRetractGroupPJ.TabIndex = 2;
            this.vRetractGroupPJ.Title = "Pièces jointes";
            // 
            // vRetractGroupPJ.vPanelContainer
            // 
            this.vRetractGroupPJ.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroupPJ.vPanelContainer.Controls.Add(this.listPJ);
            this.vRetractGroupPJ.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroupPJ.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroupPJ.vPanelContainer.Size = new System.Drawing.Size(778, 81);
            this.vRetractGroupPJ.vPanelContainer.TabIndex = 2;
            // 
            // listPJ
            // 
            this.listPJ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listPJ.Location = new System.Drawing.Point(0, 0);
            this.listPJ.Name = "listPJ";
            this.listPJ.Size = new System.Drawing.Size(778, 81);
            this.listPJ.TabIndex = 0;
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Buttons.AddRange(new MelnoBex.VRetractGroupBouton[] {
            this.vRetractGroupBoutonPrint,
            this.vRetractGroupBoutonDelete,
            this.vRetractGroupBoutonMove,
            this.vRetractGroupBoutonResend,
            this.vRetractGroupBoutonReplyAll,
            this.vRetractGroupBoutonReply});
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(780, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(796, 85);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "";
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPictureBoxFrom);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelDateMsg);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelDestinataire);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabelExp);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel2);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 31);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(778, 54);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            // 
            // vRetractGroupBoutonPrint
            // 
            this.vRetractGroupBoutonPrint.Enabled = true;
            this.vRetractGroupBoutonPrint.ImageFromIconPack = "imprimer";
            this.vRetractGroupBoutonPrint.Text = "Imprimer";
            // 
            // vRetractGroupBoutonDelete
            // 
            this.vRetractGroupBoutonDelete.Enabled = true;
            this.vRetractGroupBoutonDelete.ImageFromIconPack = "Supprimer";
            this.vRetractGroupBoutonDelete.Text = "Supprimer";
            // 
            // vRetractGroupBoutonMove
            // 
            this.vRetractGroupBoutonMove.Enabled = true;
            this.vRetractGroupBoutonMove.ImageFromIconPack = "WorkingOn";
            this.vRetractGroupBoutonMove.Text = "Déplacer";
            // 
            // vRetractGroupBoutonResend
            // 
            this.vRetractGroupBoutonResend.Enabled = true;
            this.vRetractGroupBoutonResend.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonResend.Text = "Réexpédier";
            // 
            // vRetractGroupBoutonReplyAll
            // 
            this.vRetractGroupBoutonReplyAll.Enabled = true;
            this.vRetractGroupBoutonReplyAll.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonReplyAll.Text = "Répondre à tous";
            // 
            // vRetractGroupBoutonReply
            // 
            this.vRetractGroupBoutonReply.Enabled = true;
            this.vRetractGroupBoutonReply.ImageFromIconPack = "FlecheDown";
            this.vRetractGroupBoutonReply.Text = "Répondre";
            // 
            // vPictureBoxFrom
            // 
            this.vPictureBoxFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPictureBoxFrom.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBoxFrom.ImageFromIconPack = null;
            this.vPictureBoxFrom.Location = new System.Drawing.Point(726, 5);
            this.vPictureBoxFrom.Name = "vPictureBoxFrom";
            this.vPictureBoxFrom.Size = new System.Drawing.Size(48, 48);
            this.vPictureBoxFrom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBoxFrom.TabIndex = 5;
            this.vPictureBoxFrom.TabStop = false;
            // 
            // vLabelDateMsg
            // 
            this.vLabelDateMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDateMsg.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateMsg.ColorFix = true;
            this.vLabelDateMsg.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vLabelDateMsg.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vLabelDateMsg.Location = new System.Drawing.Point(441, 9);
            this.vLabelDateMsg.Name = "vLabelDateMsg";
            this.vLabelDateMsg.Size = new System.Drawing.Size(279, 17);
            this.vLabelDateMsg.TabIndex = 0;
            this.vLabelDateMsg.Text = "-";
            this.vLabelDateMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vLabelDestinataire
            // 
            this.vLabelDestinataire.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelDestinataire.AutoEllipsis = true;
            this.vLabelDestinataire.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDestinataire.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDestinataire.Location = new System.Drawing.Point(55, 29);
            this.vLabelDestinataire.Name = "vLabelDestinataire";
            this.vLabelDestinataire.Size = new System.Drawing.Size(665, 17);
            this.vLabelDestinataire.TabIndex = 4;
            this.vLabelDestinataire.Text = "-";
            // 
            // vLabelExp
            // 
            this.vLabelExp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelExp.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelExp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelExp.Location = new System.Drawing.Point(55, 9);
            this.vLabelExp.Name = "vLabelExp";
            this.vLabelExp.Size = new System.Drawing.Size(380, 17);
            this.vLabelExp.TabIndex = 2;
            this.vLabelExp.Text = "-";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(12, 29);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(50, 17);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "A : ";
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(37, 17);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "De : ";
            // 
            // imageListPJ
            // 
            this.imageListPJ.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListPJ.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListPJ.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CtrlIMailReader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.vPanel2);
            this.MinimumSize = new System.Drawing.Size(800, 231);
            this.Name = "CtrlIMailReader";
            this.Size = new System.Drawing.Size(800, 321);
            this.Load += new System.EventHandler(this.CtrlIMailReader_Load);
            this.vPanel2.ResumeLayout(false);
            this.vRetractGroupPJ.vPanelContainer.ResumeLayout(false);
            this.vRetractGroupPJ.ResumeLayout(false);
            this.vRetractGroupPJ.PerformLayout();
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBoxFrom)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
