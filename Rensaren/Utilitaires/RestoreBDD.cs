/*
 * Restores the database from a saved file, and only on the master replication service: on Shown
 * the form closes itself, with a logged error, when the current service is not the master. OK
 * checks that the file exists and carries the expected suffix, then opens an owned password form
 * that holds the path in its Tag. When that form hands control back with OK and the user confirms
 * the warning, a two-step Traitment takes the path as ContextData. It uploads the file under a
 * "restore-" name and sends a "restore" command, and a failed command deletes the uploaded copy. A
 * completion without error closes this window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ObnoTor;
using AvControl;
using DesignProgress;
using TemplateObjet;
using LienSGBDM;
using RepClient;
using RepGestionBase;
using RepGestionBase.Utilitaire.MessageLog;
using logger;
using MelnoBex;
using MelnoBex.Templates;
using NetworkLayer;
using NetworkLayer.Utilitaires;
using Parametre;
using LoadResources;
using AvTextBox;


namespace Rensaren.Utilitaires
{
	/// <summary>
	/// Utilitaire de restauration de la base de données.
	/// </summary>
	public class RestoreBDD : ObnoTor.VForm
	{
		private MelnoBex.Templates.VExplainations vExplainations1;
		private MelnoBex.VGroupBox vGroupBox1;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
		private MelnoBex.VSeparator vSeparator1;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VPictureBox vPictureBox1;
		private AvTextBox.AvFichier avFichier1;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Hooking Shown rather than checking here lets the form appear before it can close itself,
		/// so Close is not called during construction.
		/// </summary>
		public RestoreBDD()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.Shown += new EventHandler(RestoreBDD_Shown);
		}

		#region Méthodes

		/// <summary>
		/// Fonction locale
		/// </summary>
		private void RestoreBDD_Shown(object sender, EventArgs e)
		{
			if(!SGBDM.Replicateur.CurrentService.IsMasterRep)
			{
				RensarenLogs.logs.AddError(new UEG_Exception(UEGErrors.succursale));
				this.Close();
			}
		}
		#endregion

		#region Gestion des boutons

		/// <summary>
		/// Fonction événementielle du bouton Annuler.
		/// </summary>
		private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private bool CheckFile(string PathFileName)
		{
			// Only files ending in ".rensaren.sav" are accepted, in any letter case, e.g.
			// "Base.RENSAREN.SAV".
			if(!PathFileName.ToLower().EndsWith(".rensaren.sav"))
				return false;

			return true;
		}

		/// <summary>
		/// Fonction événementielle du bouton OK. Vérifie le fichier puis demande le mot de passe administrateur.
		/// </summary>
		private void vButtonTemplateOK_Click(object sender, System.EventArgs e)
		{
			// The empty check short-circuits before File.Exists, and both cases get the same
			// FichierAbsent hotspot on the file box.
			if(avFichier1.Fichier==""||!System.IO.File.Exists(avFichier1.Fichier))
			{
				new VCtrlHotSpot(avFichier1, UEGErrors.FichierAbsent);
				return;
			}
			else if(!CheckFile(avFichier1.Fichier))
			{
				// Reached only for an existing file, so the suffix error is reported only once the
				// file is known to be present.
				new VCtrlHotSpot(avFichier1, UEGErrors.FichierRestaurationNonValide);
				return;
			}
			else
			{
				//mdp
				FormPW formMdp = new FormPW(new MsgLogin() { CSTRights = IOLicence.CSTRights.Admin_RestoreBDD, Nom = SGBDM.Replicateur.CurrentUser.Name.ToLower() });
				// The password form carries the chosen path in its Tag, and
				// formMdp_ApresParentReactive reads it back from there instead of from avFichier1.
				formMdp.Tag = avFichier1.Fichier;
				formMdp.ApresParentReactive +=new EventHandler(formMdp_ApresParentReactive);
				formMdp.ShowOwned(this);
			}
		}

		private void formMdp_ApresParentReactive(object sender, EventArgs e)
		{
			FormPW formMdp = (FormPW)sender;
			if(formMdp.DialogResult == DialogResult.OK)
			{
				// This second confirmation follows a correct admin password; answering No or
				// cancelling the password form closes the utility, so a new attempt reopens it.
				if (MessageBox.Show(LoadPack.Translate("Vous êtes sur le point de détruire l'intégralité de vos données sur tous les postes pour les remplacer par celles que vous souhaitez restaurer.\nCette opération est irréversible.\nEst-ce bien ce que vous souhaitez ?"),
					LoadPack.Translate("Attention"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.Yes)
				{
					Traitment restoreTraitment = new Traitment();
                    // Step 0 counts upload progress and step 1 the remote deployment; the sizes
                    // they are given are set later by ChangeToStep in the worker.
                    restoreTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Envoi du fichier de restauration au service de réplication"), LoadPack.Translate("Le fichier de restauration est envoyé au service de réplication pour que ce dernier déploie la mise à jour..."), true));
                    restoreTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Déploiement de la restauration"), LoadPack.Translate("Le service de réplication installe la base de restauration"), false));
                    restoreTraitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(restoreTraitment_TraitmentComplete);
                    restoreTraitment.TraitmentProc += new Traitment.TraitmentEventHandler(restoreTraitment_TraitmentProc);
                    restoreTraitment.ContextData = formMdp.Tag;
                    restoreTraitment.BeginExecute(this);
				}
				else
				{
					this.Close();
				}
			}
			else
			{
				this.Close();
			}
		}

		/// <summary>
		/// Runs as the Traitment's work; any exception leaves it and reaches TraitmentComplete as
		/// Error, which then keeps the window open.
		/// </summary>
		private void restoreTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            RepStream repStream = SGBDM.Replicateur;

            // The monitor is taken before the try, so the finally's Monitor.Exit only runs once
            // the lock is held, and the counter rise and fall stay inside it.
            Source.CancelableEnterMonitor(repStream.ShouldSuspendIdleCheckMutex);
            try
            {
                repStream.ShouldSuspendIdleCheckCounter++;
                // Step 0 is sized at 100 units, and exchanger_Progress writes the exchanger's
                // overall progress straight into its made count.
                Stats.ChangeToStep(0, 100);
                RepFileExchange exchanger = new RepFileExchange(SGBDM.Replicateur, VNWURL.FromString(Parametre.CurrentUser.Params.GetString("ParamsProxy")));
                exchanger.Progress += new RepFileExchange.EventProgressChangeHandler(exchanger_Progress);
                exchanger.Tag = Stats;

                string filename = (string)Source.ContextData;
                // Only the file name is kept and given a prefix, e.g. "C:\Sauv\Base.rensaren.sav"
                // becomes "restore-Base.rensaren.sav" on the remote side.
                string tempname = "restore-" + System.IO.Path.GetFileName(filename);

                exchanger.Upload(Source, new RepFileExchange.ExchangeFileName[] { new RepFileExchange.ExchangeFileName(filename, tempname) });
                try
                {
                    // Step 1 has 3 units, and the increment marks 1 of 3 as done before the
                    // restore command is sent.
                    Stats.ChangeToStep(1, 3);
                    Stats.CurrentNbMade++;

                    RepMessage message = SGBDM.Replicateur.Send(Source, "restore " + tempname);
                    // Only OKRestartRequired counts as success; any other answer code, even a
                    // plain OK, is raised as a RepException.
                    if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OKRestartRequired)
                        throw new RepException(message);
                }
                catch (Exception e)
                {
                    // The uploaded copy is removed on any failure of the command, then the
                    // exception is rethrown so the Traitment still sees the error.
                    exchanger.DeleteRemoteFile(Source, tempname);
                    throw e;
                }
            }
            finally
            {
                // The counter is lowered before the monitor is released, matching the increment
                // made while holding it.
                repStream.ShouldSuspendIdleCheckCounter--;
                System.Threading.Monitor.Exit(repStream.ShouldSuspendIdleCheckMutex);
            }
        }

		private void restoreTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// On error the form stays open, so the user can pick another file and try again.
			if(Error == null)
			    this.Close();
		}

		private void exchanger_Progress(RepFileExchange Source, RepFileExchange.EventProgressChangeEventArgs Args)
		{
			// The ProgressStats comes back from the exchanger's Tag, set in the worker before
			// Upload starts.
			ProgressStats stats = (ProgressStats)Source.Tag;
			stats.CurrentNbMade = Convert.ToInt32(Args.GeneralProgress);
		}

		private void sauvegarde_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if(Error == null)
			    this.Close();
		}

		#endregion

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.vGroupBox1 = new MelnoBex.VGroupBox();
			this.avFichier1 = new AvTextBox.AvFichier();
			this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
			this.vSeparator1 = new MelnoBex.VSeparator();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vPictureBox1 = new MelnoBex.VPictureBox();
			this.vGroupBox1.SuspendLayout();
			this.vPictureBox1.BeginInit();
			this.SuspendLayout();
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(81, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(362, 31);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = "L\'utilitaire suivant vous permet d\'effectuer une RESTAURATION de la base de donn" +
				"ées du système.";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.avFichier1);
			this.vGroupBox1.Location = new System.Drawing.Point(15, 100);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(428, 48);
			this.vGroupBox1.TabIndex = 3;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Fichier de restauration à utiliser";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// avFichier1
			// 
			this.avFichier1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avFichier1.BackColor = System.Drawing.SystemColors.Control;
			this.avFichier1.Fichier = "";
			this.avFichier1.Location = new System.Drawing.Point(6, 19);
			this.avFichier1.Name = "avFichier1";
			this.avFichier1.Size = new System.Drawing.Size(416, 20);
			this.avFichier1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.avFichier1, "");
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateCancel.IconSize = 32;
			this.vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(368, 157);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 5;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateOK.IconSize = 32;
			this.vButtonTemplateOK.Image = null;
			this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateOK.ImageFromIconPack = "Ok";
			this.vButtonTemplateOK.Location = new System.Drawing.Point(287, 157);
			this.vButtonTemplateOK.MultiLineLabel = true;
			this.vButtonTemplateOK.Name = "vButtonTemplateOK";
			this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateOK.TabIndex = 4;
			this.vButtonTemplateOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.Color.Crimson;
			this.vSeparator1.InverseColor = true;
			this.vSeparator1.Location = new System.Drawing.Point(12, 87);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(431, 10);
			this.vSeparator1.TabIndex = 2;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ColorFix = true;
			this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.vLabel1.ForeColor = System.Drawing.Color.Crimson;
			this.vLabel1.Location = new System.Drawing.Point(81, 40);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(362, 44);
			this.vLabel1.TabIndex = 1;
			this.vLabel1.Text = "Cette opération effacera l\'intégralité des données actuelles sur tous vos postes " +
				"et dans tous vos magasins pour les remplacer par celle du fichier proposé.";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vPictureBox1
			// 
			this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vPictureBox1.ImageFromIconPack = "IconWarning48";
			this.vPictureBox1.Location = new System.Drawing.Point(12, 9);
			this.vPictureBox1.Name = "vPictureBox1";
			this.vPictureBox1.Size = new System.Drawing.Size(63, 65);
			this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.vPictureBox1.TabIndex = 6;
			this.vPictureBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.vPictureBox1, "");
			// 
			// RestoreBDD
			// 
			this.AcceptButton = this.vButtonTemplateOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(455, 192);
			this.Controls.Add(this.vPictureBox1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vButtonTemplateOK);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vExplainations1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "RestoreBDD";
			this.Text = "Utilitaire de restauration de base de données";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox1.ResumeLayout(false);
			this.vPictureBox1.EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
