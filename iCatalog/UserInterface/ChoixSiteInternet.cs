/*
 * Dialog that builds a new customer order from a chosen website and member. The constructor
 * preselects the current user's default website. On validation, both pickers must pass their
 * existence check, and then a DesignProgress.Traitment job loads the website configuration, the
 * client and the member's addresses. The job fills the public CdeClient with these. When the job
 * ends without error, the dialog returns OK so the caller can read CdeClient. Cancel closes the
 * dialog without building an order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;
using AvTextBox;

using sydaZo.GestionCdes;
using logger;
using TemplateObjet;

namespace iCatalog.UserInterface
{
	public class ChoixSiteInternet:ObnoTor.VForm
	{
        /// <summary>
        /// Stays null until the validation job has run, so callers should read it only after an OK
        /// result.
        /// </summary>
        public sydaZo.GestionCdes.CommandeClient CdeClient = null;
        private VButtonTemplate vButtonAnnuler;
        private VButtonTemplate vButtonValider;
        private AvRechFile avRechFileSiteInternet;
		private VLabel vLabelDesc;
		private VGroupBox vGroupBoxChoixSite;
		private VLabel vLabelMembre;
		private VLabel vLabelSiteInternet;
		private AvRechFile avRechFileMembre;
        private IContainer components = null;

        public ChoixSiteInternet()
		{
			InitializeComponent();
		    // Site internet par defaut
		    avRechFileSiteInternet.Choix =
                Parametre.CurrentUser.Params.Comportement.NoWebsiteDefaut;
		}

		/// <summary>
		/// Evaluates both checks without short-circuiting, so the member field is still checked
		/// when the website check fails; returns true only if both pass.
		/// </summary>
		bool CheckDatas()
		{
			bool ret = true;
			if (!avRechFileSiteInternet.CheckMustExist(true))
				ret = false;
			if (!avRechFileMembre.CheckMustExist(true))
				ret = false;
			return ret;
		}

	    /// <summary>
	    /// The validate button's DialogResult is None, so the dialog does not close on click and
	    /// only closes from the completion handler below.
	    /// </summary>
	    private void vButtonValider_Click(object sender, System.EventArgs e)
		{
			if (!CheckDatas()) return;

			try
			{          
                // The job's delegate reads these locals, so it works with the values chosen at
                // click time.
                string no_site_internet = this.avRechFileSiteInternet.Choix;
                string no_membre = this.avRechFileMembre.Choix;

                DesignProgress.Traitment Progression = new DesignProgress.Traitment();
                Progression.TraitmentProc +=
                    delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
                        {
                            ConfigSiteInternet SiteInternet = ConfigSiteInternet.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions,
                                                                                      no_site_internet);
                            InfosReaders.InfosClient Client = InfosReaders.InfosClient.CreateFromNo(Source,
                                                                                                    LienSGBDM.SGBDM.
                                                                                                        ListeConnexions,
                                                                                                    no_membre);
                            InfosReaders.InfosAdresse[] Adresses =
                                InfosReaders.InfosAdresse.CreateFromNoMembre(Source, LienSGBDM.SGBDM.ListeConnexions,
                                                                             no_membre);

                            this.CdeClient =
                                new CommandeClient(SiteInternet, Parametre.CurrentUser.Params.No_Profil,
                                                   Parametre.CurrentUser.Params);
                            // Infos client
                            CdeClient.SetClient(Client);
                            
                            // With no addresses, neither address is set and the order keeps
                            // whatever CommandeClient starts with.
                            if (Adresses.Length > 0)
                            {
                                // Only the first billing address found is kept, because of the
                                // break.
                                foreach (InfosReaders.InfosAdresse Adr in Adresses)
                                    if (Adr.Type == DalvaFen.TypeAdresses.Facturation)
                                    {
                                        CdeClient.SetAdresseFacturation(Adr);
                                        break;
                                    }
                                // Only the first delivery address found is kept, in the same way.
                                foreach (InfosReaders.InfosAdresse Adr in Adresses)
                                    if (Adr.Type == DalvaFen.TypeAdresses.Livraison)
                                    {
                                        CdeClient.SetAdresseLivraison(Adr);
                                        break;
                                    }

                                // Si une adresse n'est pas remplie, on prend la seconde
                                if (CdeClient.AdresseFacturation == null || CdeClient.AdresseFacturation.NoAdresse == "")
                                    if (CdeClient.AdresseLivraison != null)
                                        CdeClient.SetAdresseFacturation(CdeClient.AdresseLivraison);
                                // This runs after the billing fallback, so each address is filled
                                // from the other when possible. For example, a member with only a
                                // Livraison address gets it as billing too, and this check then
                                // finds delivery already set.
                                if (CdeClient.AdresseLivraison == null || CdeClient.AdresseLivraison.NoAdresse == "")
                                    if (CdeClient.AdresseFacturation != null)
                                        CdeClient.SetAdresseLivraison(CdeClient.AdresseFacturation);
                            }
                        };
                Progression.TraitmentComplete +=
                    delegate(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
                        {
                            // On error the dialog stays open and CdeClient may be partly built;
                            // the handler does not set ExceptionHandled.
                            if (Error == null)
                            {
                                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                                this.Close();
                            }
                        };
                Progression.BeginExecute(this);
			}
			catch(System.Exception le)
			{
				// Only exceptions raised while setting up or starting the job land here; errors
				// inside the job reach the completion handler instead.
				RensarenLogs.logs.AddError(le);
			}
		}

	    private void vButtonAnnuler_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Nettoyage des ressources utilisées.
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
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
			this.avRechFileSiteInternet = new AvTextBox.AvRechFile();
			this.vLabelDesc = new MelnoBex.VLabel();
			this.vButtonAnnuler = new VButtonTemplate();
			this.vButtonValider = new VButtonTemplate();
			this.vGroupBoxChoixSite = new MelnoBex.VGroupBox();
			this.vLabelMembre = new MelnoBex.VLabel();
			this.vLabelSiteInternet = new MelnoBex.VLabel();
			this.avRechFileMembre = new AvTextBox.AvRechFile();
			this.vGroupBoxChoixSite.SuspendLayout();
			this.SuspendLayout();
			// 
			// avRechFileSiteInternet
			// 
			this.avRechFileSiteInternet.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.avRechFileSiteInternet.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileSiteInternet.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileSiteInternet.IgnoreRef = "";
			this.avRechFileSiteInternet.Location = new System.Drawing.Point(119, 71);
			this.avRechFileSiteInternet.Name = "avRechFileSiteInternet";
			this.avRechFileSiteInternet.Size = new System.Drawing.Size(190, 21);
			this.avRechFileSiteInternet.TabIndex = 2;
			this.avRechFileSiteInternet.TableToUse = AvTextBox.AvRechFile.table.SitesInternet;
			this.avRechFileSiteInternet.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFileSiteInternet, "");
			// 
			// vLabelDesc
			// 
			this.vLabelDesc.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.vLabelDesc.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelDesc.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelDesc.Location = new System.Drawing.Point(6, 27);
			this.vLabelDesc.Name = "vLabelDesc";
			this.vLabelDesc.Size = new System.Drawing.Size(303, 31);
			this.vLabelDesc.TabIndex = 0;
			this.vLabelDesc.Text = "Veuillez sélectionner les informations relatives à la nouvelle commande :";
			this.vToolTip.SetToolTip(this.vLabelDesc, "");
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			this.vButtonAnnuler.ButtonTemplate = VButtonTemplateType.Cancel;
			this.vButtonAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonAnnuler.IconSize = 32;
			this.vButtonAnnuler.Image = null;
			this.vButtonAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonAnnuler.ImageFromIconPack = "Annuler";
			this.vButtonAnnuler.Location = new System.Drawing.Point(252, 149);
			this.vButtonAnnuler.MultiLineLabel = true;
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vButtonAnnuler.TabIndex = 2;
			this.vButtonAnnuler.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonAnnuler.UseVisualStyleBackColor = true;
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// vButtonValider
			// 
			this.vButtonValider.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			this.vButtonValider.ButtonTemplate = VButtonTemplateType.OK;
			this.vButtonValider.DialogResult = System.Windows.Forms.DialogResult.None;
			this.vButtonValider.IconSize = 32;
			this.vButtonValider.Image = null;
			this.vButtonValider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonValider.ImageFromIconPack = "Ok";
			this.vButtonValider.Location = new System.Drawing.Point(171, 149);
			this.vButtonValider.MultiLineLabel = true;
			this.vButtonValider.Name = "vButtonValider";
			this.vButtonValider.Size = new System.Drawing.Size(75, 23);
			this.vButtonValider.TabIndex = 1;
			this.vButtonValider.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonValider, "Valide les modifications et ferme la fenêtre");
			this.vButtonValider.UseVisualStyleBackColor = true;
			this.vButtonValider.Click += new System.EventHandler(this.vButtonValider_Click);
			// 
			// vGroupBoxChoixSite
			// 
			this.vGroupBoxChoixSite.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.vGroupBoxChoixSite.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxChoixSite.Controls.Add(this.vLabelMembre);
			this.vGroupBoxChoixSite.Controls.Add(this.vLabelSiteInternet);
			this.vGroupBoxChoixSite.Controls.Add(this.avRechFileMembre);
			this.vGroupBoxChoixSite.Controls.Add(this.vLabelDesc);
			this.vGroupBoxChoixSite.Controls.Add(this.avRechFileSiteInternet);
			this.vGroupBoxChoixSite.Location = new System.Drawing.Point(12, 12);
			this.vGroupBoxChoixSite.Name = "vGroupBoxChoixSite";
			this.vGroupBoxChoixSite.Size = new System.Drawing.Size(315, 131);
			this.vGroupBoxChoixSite.TabIndex = 0;
			this.vGroupBoxChoixSite.TabStop = false;
			this.vGroupBoxChoixSite.Text = "Nouvelle commande";
			this.vToolTip.SetToolTip(this.vGroupBoxChoixSite, "");
			// 
			// vLabelMembre
			// 
			this.vLabelMembre.AutoSize = true;
			this.vLabelMembre.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelMembre.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelMembre.Location = new System.Drawing.Point(6, 103);
			this.vLabelMembre.Name = "vLabelMembre";
			this.vLabelMembre.Size = new System.Drawing.Size(45, 13);
			this.vLabelMembre.TabIndex = 3;
			this.vLabelMembre.Text = "&Membre";
			this.vToolTip.SetToolTip(this.vLabelMembre, "");
			// 
			// vLabelSiteInternet
			// 
			this.vLabelSiteInternet.AutoSize = true;
			this.vLabelSiteInternet.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelSiteInternet.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelSiteInternet.Location = new System.Drawing.Point(6, 76);
			this.vLabelSiteInternet.Name = "vLabelSiteInternet";
			this.vLabelSiteInternet.Size = new System.Drawing.Size(64, 13);
			this.vLabelSiteInternet.TabIndex = 1;
			this.vLabelSiteInternet.Text = "&Site Internet";
			this.vToolTip.SetToolTip(this.vLabelSiteInternet, "");
			// 
			// avRechFileMembre
			// 
			this.avRechFileMembre.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.avRechFileMembre.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileMembre.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileMembre.IgnoreRef = "";
			this.avRechFileMembre.Location = new System.Drawing.Point(119, 98);
			this.avRechFileMembre.Name = "avRechFileMembre";
			this.avRechFileMembre.Size = new System.Drawing.Size(190, 21);
			this.avRechFileMembre.TabIndex = 4;
			this.avRechFileMembre.TableToUse = AvTextBox.AvRechFile.table.Membre;
			this.avRechFileMembre.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFileMembre, "");
			// 
			// ChoixSiteInternet
			// 
			this.AcceptButton = this.vButtonValider;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vButtonAnnuler;
			this.ClientSize = new System.Drawing.Size(339, 184);
			this.Controls.Add(this.vGroupBoxChoixSite);
			this.Controls.Add(this.vButtonValider);
			this.Controls.Add(this.vButtonAnnuler);
			this.MinimumSize = new System.Drawing.Size(355, 220);
			this.Name = "ChoixSiteInternet";
			this.Text = "Création d\'une nouvelle commande";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBoxChoixSite.ResumeLayout(false);
			this.vGroupBoxChoixSite.PerformLayout();
			this.ResumeLayout(false);

		}

        #endregion
    }
}
