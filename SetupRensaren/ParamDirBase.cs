/*
 * A wizard page for choosing where PostgreSQL goes, which port it listens on and which account it
 * runs under, all read from and written back to SetupWindow.Parametres. The constructor copies the
 * stored server directory, data directory and port into the text boxes. The two browse buttons can
 * overwrite either directory box, and the check box unlocks the account fields. GetNext saves the
 * directories, then checks the port and stops there if it does not parse. Only after that does it
 * save the port and the account and hand off to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SetupRensaren
{
	/// <summary>
	/// Summary description for ParamDirBase.
	/// </summary>
	public class ParamDirBase : SetupRensaren.SetupElement
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxDisqueInstall;
		private System.Windows.Forms.TextBox textBoxDataDir;
		private System.Windows.Forms.Button buttonDataDir;
		private System.Windows.Forms.TextBox textBoxServerDir;
		private System.Windows.Forms.Button buttonServerDir;
		private System.Windows.Forms.Label LabelDataDir;
		private System.Windows.Forms.Label LabelServerDir;
		/// <summary>
		/// Replaced by a fresh dialog on each browse click, so the instance built in
		/// InitializeComponent is only used until the first click.
		/// </summary>
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.GroupBox groupBoxPortEcoute;
		private System.Windows.Forms.Label vLabel1;
		private System.Windows.Forms.TextBox textBoxPgPort;
		private System.Windows.Forms.GroupBox groupBoxUserAccount;
		private System.Windows.Forms.TextBox textBoxUser;
		/// <summary>
		/// Both account boxes start disabled; this check box is the only code that enables them.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxChangePostgreUser;
		private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.Label labelPassWord;
		private System.Windows.Forms.TextBox textBoxPassword;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ParamDirBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The port is stored as a number and shown through ToString, so the box starts with
			// digits only.
			textBoxServerDir.Text = SetupWindow.Parametres.PgBinDir ;
			textBoxDataDir.Text =   SetupWindow.Parametres.PgDataDir ;

			textBoxPgPort.Text = SetupWindow.Parametres.PgPort.ToString();
		}
		public override SetupRensaren.SetupElement GetNext()
		{
			// The directories are saved before the port check, so they keep the edited values even
			// when the port is rejected and the page stays open.
			SetupWindow.Parametres.PgBinDir = textBoxServerDir.Text ;
			SetupWindow.Parametres.PgDataDir = textBoxDataDir.Text ;
			// Text that is not a whole number within Int32, or an empty box, keeps the user on
			// this page.
			int port;
			// Default integer parsing allows surrounding whitespace and a sign: " 5432 " gives
			// 5432, and "-1" is also accepted because only the parse is checked.
			if (!int.TryParse(textBoxPgPort.Text, out port))
			{
				MessageBox.Show(Utils.Translate("Le port d'écoute doit être un nombre entier."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Focus goes back to the port box so the user can correct it straight away.
				textBoxPgPort.Focus();
				return null;
			}
			SetupWindow.Parametres.PgPort = port;
			// The account fields are read even while disabled, so the default "postgres" user and
			// an empty password are saved when the box is unchecked.
			SetupWindow.Parametres.PostgresUserAccount = textBoxUser.Text;
			SetupWindow.Parametres.PostgresPasswordAccount = textBoxPassword.Text;

			return base.GetNext ();
		}
		private void buttonServerDir_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1 = new FolderBrowserDialog();
			// Passing the owning form makes the dialog modal over the whole wizard window, not
			// just this page.
			if( folderBrowserDialog1.ShowDialog(this.FindForm()) == DialogResult.OK)
				textBoxServerDir.Text = folderBrowserDialog1.SelectedPath;
		}

		private void buttonDataDir_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialog1 = new FolderBrowserDialog();
			if( folderBrowserDialog1.ShowDialog(this.FindForm()) == DialogResult.OK)
				textBoxDataDir.Text = folderBrowserDialog1.SelectedPath;
		}

		private void checkBoxChangePostgreUser_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking the box enables both account fields and unchecking disables them again, but
			// their text is kept.
			textBoxUser.Enabled = checkBoxChangePostgreUser.Checked;
			textBoxPassword.Enabled = checkBoxChangePostgreUser.Checked;
		}
		#region Code généré par le Concepteur Windows Form
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxDisqueInstall = new System.Windows.Forms.GroupBox();
			this.LabelDataDir = new System.Windows.Forms.Label();
			this.LabelServerDir = new System.Windows.Forms.Label();
			this.textBoxDataDir = new System.Windows.Forms.TextBox();
			this.buttonDataDir = new System.Windows.Forms.Button();
			this.textBoxServerDir = new System.Windows.Forms.TextBox();
			this.buttonServerDir = new System.Windows.Forms.Button();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBoxPortEcoute = new System.Windows.Forms.GroupBox();
			this.textBoxPgPort = new System.Windows.Forms.TextBox();
			this.vLabel1 = new System.Windows.Forms.Label();
			this.groupBoxUserAccount = new System.Windows.Forms.GroupBox();
			this.labelUser = new System.Windows.Forms.Label();
			this.labelPassWord = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.textBoxUser = new System.Windows.Forms.TextBox();
			this.checkBoxChangePostgreUser = new System.Windows.Forms.CheckBox();
			this.panelLeft.SuspendLayout();
			this.groupBoxDisqueInstall.SuspendLayout();
			this.groupBoxPortEcoute.SuspendLayout();
			this.groupBoxUserAccount.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.groupBoxUserAccount);
			this.panelLeft.Controls.Add(this.groupBoxPortEcoute);
			this.panelLeft.Controls.Add(this.groupBoxDisqueInstall);
			this.panelLeft.Controls.Add(this.label2);
			this.panelLeft.Controls.Add(this.label1);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(20, 29);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(305, 36);
			this.label2.TabIndex = 11;
			this.label2.Text = "Pour installer PostgreSQL sur d\'autres disques, remplissez les champs suivants :";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.Location = new System.Drawing.Point(12, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(325, 28);
			this.label1.TabIndex = 10;
			this.label1.Text = "Répertoires d\'installation de PostgreSQL";
			// 
			// groupBoxDisqueInstall
			// 
			this.groupBoxDisqueInstall.Controls.Add(this.LabelDataDir);
			this.groupBoxDisqueInstall.Controls.Add(this.LabelServerDir);
			this.groupBoxDisqueInstall.Controls.Add(this.textBoxDataDir);
			this.groupBoxDisqueInstall.Controls.Add(this.buttonDataDir);
			this.groupBoxDisqueInstall.Controls.Add(this.textBoxServerDir);
			this.groupBoxDisqueInstall.Controls.Add(this.buttonServerDir);
			this.groupBoxDisqueInstall.Location = new System.Drawing.Point(23, 64);
			this.groupBoxDisqueInstall.Name = "groupBoxDisqueInstall";
			this.groupBoxDisqueInstall.Size = new System.Drawing.Size(300, 73);
			this.groupBoxDisqueInstall.TabIndex = 12;
			this.groupBoxDisqueInstall.TabStop = false;
			this.groupBoxDisqueInstall.Text = "Disques d\'installation";
			// 
			// LabelDataDir
			// 
			this.LabelDataDir.AutoSize = true;
			this.LabelDataDir.BackColor = System.Drawing.Color.Transparent;
			this.LabelDataDir.ForeColor = System.Drawing.SystemColors.WindowText;
			this.LabelDataDir.Location = new System.Drawing.Point(6, 48);
			this.LabelDataDir.Name = "LabelDataDir";
			this.LabelDataDir.Size = new System.Drawing.Size(108, 13);
			this.LabelDataDir.TabIndex = 18;
			this.LabelDataDir.Text = "Fichiers de données :";
			// 
			// LabelServerDir
			// 
			this.LabelServerDir.AutoSize = true;
			this.LabelServerDir.BackColor = System.Drawing.Color.Transparent;
			this.LabelServerDir.ForeColor = System.Drawing.SystemColors.WindowText;
			this.LabelServerDir.Location = new System.Drawing.Point(6, 20);
			this.LabelServerDir.Name = "LabelServerDir";
			this.LabelServerDir.Size = new System.Drawing.Size(87, 13);
			this.LabelServerDir.TabIndex = 17;
			this.LabelServerDir.Text = "Fichiers serveur :";
			// 
			// textBoxDataDir
			// 
			this.textBoxDataDir.Location = new System.Drawing.Point(122, 45);
			this.textBoxDataDir.Name = "textBoxDataDir";
			this.textBoxDataDir.Size = new System.Drawing.Size(91, 20);
			this.textBoxDataDir.TabIndex = 14;
			// 
			// buttonDataDir
			// 
			this.buttonDataDir.Location = new System.Drawing.Point(219, 43);
			this.buttonDataDir.Name = "buttonDataDir";
			this.buttonDataDir.Size = new System.Drawing.Size(75, 23);
			this.buttonDataDir.TabIndex = 15;
			this.buttonDataDir.Text = "Changer...";
			this.buttonDataDir.UseVisualStyleBackColor = true;
			this.buttonDataDir.Click += new System.EventHandler(this.buttonDataDir_Click);
			// 
			// textBoxServerDir
			// 
			this.textBoxServerDir.Location = new System.Drawing.Point(122, 17);
			this.textBoxServerDir.Name = "textBoxServerDir";
			this.textBoxServerDir.Size = new System.Drawing.Size(91, 20);
			this.textBoxServerDir.TabIndex = 0;
			// 
			// buttonServerDir
			// 
			this.buttonServerDir.Location = new System.Drawing.Point(219, 15);
			this.buttonServerDir.Name = "buttonServerDir";
			this.buttonServerDir.Size = new System.Drawing.Size(75, 23);
			this.buttonServerDir.TabIndex = 1;
			this.buttonServerDir.Text = "Changer...";
			this.buttonServerDir.UseVisualStyleBackColor = true;
			this.buttonServerDir.Click += new System.EventHandler(this.buttonServerDir_Click);
			// 
			// groupBoxPortEcoute
			// 
			this.groupBoxPortEcoute.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxPortEcoute.Controls.Add(this.textBoxPgPort);
			this.groupBoxPortEcoute.Controls.Add(this.vLabel1);
			this.groupBoxPortEcoute.Location = new System.Drawing.Point(23, 148);
			this.groupBoxPortEcoute.Name = "groupBoxPortEcoute";
			this.groupBoxPortEcoute.Size = new System.Drawing.Size(302, 64);
			this.groupBoxPortEcoute.TabIndex = 13;
			this.groupBoxPortEcoute.TabStop = false;
			this.groupBoxPortEcoute.Text = "Port d\'écoute de PostgreSQL";
			// 
			// textBoxPgPort
			// 
			this.textBoxPgPort.Location = new System.Drawing.Point(183, 38);
			this.textBoxPgPort.Name = "textBoxPgPort";
			this.textBoxPgPort.Size = new System.Drawing.Size(100, 20);
			this.textBoxPgPort.TabIndex = 1;
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.BackColor = System.Drawing.Color.Transparent;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 16);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(288, 31);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "Ne modifiez pas cette valeur si vous ne savez pas ce que vous faîtes :";
			// 
			// groupBoxUserAccount
			// 
			this.groupBoxUserAccount.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxUserAccount.Controls.Add(this.labelUser);
			this.groupBoxUserAccount.Controls.Add(this.labelPassWord);
			this.groupBoxUserAccount.Controls.Add(this.textBoxPassword);
			this.groupBoxUserAccount.Controls.Add(this.textBoxUser);
			this.groupBoxUserAccount.Controls.Add(this.checkBoxChangePostgreUser);
			this.groupBoxUserAccount.Location = new System.Drawing.Point(23, 220);
			this.groupBoxUserAccount.Name = "groupBoxUserAccount";
			this.groupBoxUserAccount.Size = new System.Drawing.Size(302, 71);
			this.groupBoxUserAccount.TabIndex = 14;
			this.groupBoxUserAccount.TabStop = false;
			this.groupBoxUserAccount.Text = "Compte utilisateur de PostgreSQL";
			// 
			// labelUser
			// 
			this.labelUser.AutoSize = true;
			this.labelUser.Location = new System.Drawing.Point(6, 45);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(53, 13);
			this.labelUser.TabIndex = 4;
			this.labelUser.Text = "Utilisateur";
			// 
			// labelPassWord
			// 
			this.labelPassWord.AutoSize = true;
			this.labelPassWord.Location = new System.Drawing.Point(153, 45);
			this.labelPassWord.Name = "labelPassWord";
			this.labelPassWord.Size = new System.Drawing.Size(71, 13);
			this.labelPassWord.TabIndex = 3;
			this.labelPassWord.Text = "Mot de passe";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Enabled = false;
			this.textBoxPassword.Location = new System.Drawing.Point(230, 42);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(64, 20);
			this.textBoxPassword.TabIndex = 2;
			this.textBoxPassword.UseSystemPasswordChar = true;
			// 
			// textBoxUser
			// 
			this.textBoxUser.Enabled = false;
			this.textBoxUser.Location = new System.Drawing.Point(65, 42);
			this.textBoxUser.Name = "textBoxUser";
			this.textBoxUser.Size = new System.Drawing.Size(64, 20);
			this.textBoxUser.TabIndex = 1;
			this.textBoxUser.Text = "postgres";
			// 
			// checkBoxChangePostgreUser
			// 
			this.checkBoxChangePostgreUser.AutoSize = true;
			this.checkBoxChangePostgreUser.Location = new System.Drawing.Point(9, 19);
			this.checkBoxChangePostgreUser.Name = "checkBoxChangePostgreUser";
			this.checkBoxChangePostgreUser.Size = new System.Drawing.Size(237, 17);
			this.checkBoxChangePostgreUser.TabIndex = 0;
			this.checkBoxChangePostgreUser.Text = "Changer le compte utilisateur de PostgreSQL";
			this.checkBoxChangePostgreUser.UseVisualStyleBackColor = true;
			this.checkBoxChangePostgreUser.CheckedChanged += new System.EventHandler(this.checkBoxChangePostgreUser_CheckedChanged);
			// 
			// ParamDirBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "ParamDirBase";
			this.panelLeft.ResumeLayout(false);
			this.groupBoxDisqueInstall.ResumeLayout(false);
			this.groupBoxDisqueInstall.PerformLayout();
			this.groupBoxPortEcoute.ResumeLayout(false);
			this.groupBoxPortEcoute.PerformLayout();
			this.groupBoxUserAccount.ResumeLayout(false);
			this.groupBoxUserAccount.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
