/*
 * Lets the user choose between no database server, a local PostgreSQL server or a network one, and
 * collects the connection login, password and database. Launch runs a Traitment that looks for a
 * pg_info.conf file and, if one is found, prefills the login with "postgres" and the decoded
 * password. GetNext validates the input, then either blanks the database settings and goes to
 * ParamDirBase, or connects through PgSqlWork. That connection's DataBaseReady handler fills the
 * ParamDataBase page that is returned and finds the PostgreSQL install folder. Results go into the
 * shared SetupWindow.Parametres object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
	/// <summary>
	/// Description résumée de ParamGestionBase.
	/// </summary>
	public class ParamGestionBase : SetupElement
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.PictureBox pictureBox;
        private RadioButton radioButtonLocal;
        private RadioButton radioButtonNoSGBDM;
        private RadioButton radioButtonRezo;
        private Label labelIntro;
        private TextBox textBoxPassword;
        private Label labelPass;
        private TextBox textBoxIdentifiant;
        private Label labelIdent;
        private TextBox textBoxAdresse;
        private Label labelAdresse;
        private GroupBox groupBoxIdent;
        private TextBox textBoxBDDName;
        private Label labelBDD;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ParamGestionBase() : base()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

            // Checking this option changes its state, so its CheckedChanged handler runs and keeps
            // groupBoxIdent disabled, as the designer also sets it.
            radioButtonNoSGBDM.Checked = true;

            // The network option's text holds a [ProductName] tag, which is passed to
            // Utils.ReplaceTags.
            Utils.ReplaceTags(radioButtonRezo);
            pictureBox.Image = Utils.GetImage("ImageParamGestionBase.jpg");
		}

        public override void Launch()
        {
            base.Launch();

            // Runs on every launch of the page, so a found password replaces whatever the user had
            // typed.
            SearchPassword();
        }

        public override SetupElement GetNext()
        {
            // Only the local and network options need a login. Returning null gives no next page,
            // and the red label is reset by textBoxIdentifiant_TextChanged.
            if ((radioButtonLocal.Checked || radioButtonRezo.Checked) && textBoxIdentifiant.Text.Trim().Length<1)
            {
                MessageBox.Show(Utils.Translate("Vous devez renseigner l'identifiant de connexion."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                labelIdent.ForeColor = Color.Red;
                textBoxIdentifiant.Focus();
                return null;
            }

            try
            {
                if (radioButtonNoSGBDM.Checked)
                {
                    // Blanks every connection value, including any set on an earlier pass through
                    // this page.
                    SetupWindow.Parametres.SGBDM_HOST = "";
                    SetupWindow.Parametres.BDD_Name = "";
                    SetupWindow.Parametres.BDD_PassRO = "";
                    SetupWindow.Parametres.BDD_PassRW = "";
                    SetupWindow.Parametres.BDD_UserRO = "";
                    SetupWindow.Parametres.BDD_UserRW = "";

                    return new ParamDirBase();
                }

                // The local option always uses localhost with port 0. The network option keeps
                // these defaults when its address is blank, and Utils.DecodeURL overrides them
                // otherwise.
                string strHost = "localhost";
                int intPort = 0;
                if (radioButtonRezo.Checked && textBoxAdresse.Text.Trim() != "")
                    Utils.DecodeURL(textBoxAdresse.Text.Trim(), out strHost, out intPort);

                // Connexion à la base de données :
                SetupWindow.Parametres.BDD_ROOT_Login = textBoxIdentifiant.Text;
                // Credentials are stored before the connection attempt, so they stay in Parametres
                // even if it fails.
                SetupWindow.Parametres.BDD_ROOT_Pass = textBoxPassword.Text;
                SetupWindow.Parametres.BDD_Connect = textBoxBDDName.Text;

                PgSqlWork check_db = new PgSqlWork(strHost, textBoxBDDName.Text, textBoxIdentifiant.Text, textBoxPassword.Text, intPort);

                // The next page is created first and carried in ContextData, so
                // check_db_DataBaseReady can fill it and GetNext can return that same object.
                check_db.ContextData = new ParamDataBase();
                check_db.DataBaseReady += new PgSqlWork.DatabaseReadyHandler(check_db_DataBaseReady);

                // Blocks with this page's form as owner. Any exception it throws reaches the catch
                // below, and host and port are then not saved.
                check_db.ExecuteAndWait(FindForm());

                SetupWindow.Parametres.SGBDM_HOST = strHost;
                SetupWindow.Parametres.SGBDM_PORT = intPort;

                return (ParamDataBase) check_db.ContextData;
            }
            catch (Exception ex)
            {
                // Shows the exception message and returns null, so no next page is given.
                MessageBox.Show(Utils.StringFormat("Impossible de se connecter au serveur de bases de données désigné : {0}", ex.Message), Utils.Translate("Erreur de connexion"));
                return null;
            }
        }

        /// <summary>
        /// Fills the ParamDataBase held in ContextData with the server's database list, then
        /// searches local drives for a PostgreSQL folder named after the server version.
        /// </summary>
        void check_db_DataBaseReady(PgSqlWork SqlSource)
        {
            ParamDataBase Pdb = (ParamDataBase)SqlSource.ContextData;

            Pdb.Databases = SqlSource.GetDatabasesList();

            String Version = SqlSource.GetVersion();
            // Drops the last dotted part of the version, so "9.6.3" gives "9.6". A version with no
            // '.' makes LastIndexOf return -1, and Substring then throws.
            String DisplayVersion = Version.Substring(0, Version.LastIndexOf('.'));

            string[] Logic = System.Environment.GetLogicalDrives();

            // The first drive with a match wins, and "Program Files" is checked before "Program
            // Files (x86)". If nothing matches, PgBinDir and PgDataDir keep their previous values.
            for (int i = 0; i < Logic.Length; i++)
            {
                string lettre = Logic[i];

                if (Directory.Exists(lettre + Path.DirectorySeparatorChar + "Program Files" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + DisplayVersion))
                {
                    // PgBinDir ends with a separator, so PgDataDir is its "data" subfolder, also
                    // ending with a separator.
                    SetupWindow.Parametres.PgBinDir = lettre + Path.DirectorySeparatorChar + "Program Files" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + DisplayVersion + Path.DirectorySeparatorChar;
                    SetupWindow.Parametres.PgDataDir = SetupWindow.Parametres.PgBinDir + "data" + Path.DirectorySeparatorChar;
                    return;
                }
                else if (Directory.Exists(lettre + Path.DirectorySeparatorChar + "Program Files (x86)" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + DisplayVersion))
                {
                    SetupWindow.Parametres.PgBinDir = lettre + Path.DirectorySeparatorChar + "Program Files (x86)" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + DisplayVersion + Path.DirectorySeparatorChar;
                    SetupWindow.Parametres.PgDataDir = SetupWindow.Parametres.PgBinDir + "data" + Path.DirectorySeparatorChar;
                    return;
                }
            }
        }

        private void radioButtonNoSGBDM_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxIdent.Enabled = false;
        }

        private void radioButtonLocal_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxIdent.Enabled = true;
            textBoxIdentifiant.Focus();
        }

        /// <summary>
        /// ContextData starts as "", so an empty string after ExecuteAndWait means no password was
        /// found, and the fields are left unchanged.
        /// </summary>
        public void SearchPassword()
        {
            Traitment tmt = new Traitment();
            tmt.pb.Title = Utils.Translate("Recherche d'une installation de PostgreSQL sur cette machine...");
            tmt.pb.Description = Utils.Translate("Le programme recherche une précédente installation de PostgreSQL afin d'en rétribuer les mots de passe automatiquement...");
            tmt.ContextData = "";
            tmt.TraitementProc += new Traitment.TraitementProcEventHandler(SearchPassword_TraitementProc);
            tmt.ExecuteAndWait(FindForm());
            string str = (string)tmt.ContextData;

            if (str != "")
            {
                // A found password is paired with the "postgres" login.
                textBoxIdentifiant.Text = "postgres";
                textBoxPassword.Text = str;
                textBoxPassword.Focus();
            }

        }

        /// <summary>
        /// Reads the whole file as base64 text and decodes the bytes as UTF-8. Any failure, such as
        /// a missing file or invalid base64, is swallowed and gives "".
        /// </summary>
        private string LoadPWFile(string Filename)
        {
            try
            {
                StreamReader sr = new StreamReader(Filename);

                try
                {
                    string AllText = sr.ReadToEnd();

                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                    return encoding.GetString(Convert.FromBase64String(AllText));
                }
                finally
                {
                    // Closes the reader whether decoding succeeds or throws.
                    sr.Close();
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Each drive's Program Files\PostgreSQL tree is searched in turn, and a later find
        /// overwrites an earlier one. The file in CommonApplicationData, if present, is read last
        /// and so overrides them all.
        /// </summary>
        private void SearchPassword_TraitementProc(Traitment Source)
        {
            string[] Logic = Environment.GetLogicalDrives();

            for (int i = 0; i < Logic.Length; i++)
            {
                string lettre = Logic[i];

                // The drive string is used directly as the path prefix, with no separator inserted
                // between it and "Program Files".
                string PathFound = Utils.LookForFile(Source, lettre + "Program Files" + Path.DirectorySeparatorChar + "PostgreSQL", "pg_info.conf");

                if (!String.IsNullOrEmpty(PathFound))
                {
                    Source.ContextData = LoadPWFile(PathFound + Path.DirectorySeparatorChar + "pg_info.conf");
                }

                // Called once per drive, after that drive's search.
                Source.CancelCheck();
            }

            string ProgDir = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            // Adds a separator only if the folder path lacks one, so the file name is always
            // joined with exactly one.
            if (!ProgDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                ProgDir += Path.DirectorySeparatorChar;

            ProgDir += "pg_info.conf";

            if (File.Exists(ProgDir))
                Source.ContextData = LoadPWFile(ProgDir);
        }

        private void radioButtonRezo_CheckedChanged(object sender, EventArgs e)
        {
            // The address field is only usable while the network option is checked, but the
            // credentials group is enabled whenever this handler runs.
            labelAdresse.Enabled = radioButtonRezo.Checked;
            textBoxAdresse.Enabled = radioButtonRezo.Checked;
            groupBoxIdent.Enabled = true;
            textBoxAdresse.Focus();
        }

        private void textBoxIdentifiant_TextChanged(object sender, EventArgs e)
        {
            // Undoes the red colour GetNext sets when the login is empty.
            labelIdent.ForeColor = SystemColors.ControlText;
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            labelPass.ForeColor = SystemColors.ControlText;
        }


		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
                // Only managed components are released, and only when called from Dispose rather
                // than a finalizer.
                if( disposing )
                {
                    if( components != null )
                    {
                        components.Dispose();
                    }
                }
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Forms
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelTitle = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.radioButtonNoSGBDM = new System.Windows.Forms.RadioButton();
            this.radioButtonLocal = new System.Windows.Forms.RadioButton();
            this.labelIntro = new System.Windows.Forms.Label();
            this.radioButtonRezo = new System.Windows.Forms.RadioButton();
            this.labelAdresse = new System.Windows.Forms.Label();
            this.textBoxAdresse = new System.Windows.Forms.TextBox();
            this.textBoxIdentifiant = new System.Windows.Forms.TextBox();
            this.labelIdent = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPass = new System.Windows.Forms.Label();
            this.groupBoxIdent = new System.Windows.Forms.GroupBox();
            this.textBoxBDDName = new System.Windows.Forms.TextBox();
            this.labelBDD = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.groupBoxIdent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBoxIdent);
            this.panelLeft.Controls.Add(this.textBoxAdresse);
            this.panelLeft.Controls.Add(this.labelAdresse);
            this.panelLeft.Controls.Add(this.radioButtonRezo);
            this.panelLeft.Controls.Add(this.labelIntro);
            this.panelLeft.Controls.Add(this.radioButtonLocal);
            this.panelLeft.Controls.Add(this.radioButtonNoSGBDM);
            this.panelLeft.Controls.Add(this.labelTitle);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBox);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(328, 41);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Paramétrage du serveur de bases de données";
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(323, 304);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            // 
            // radioButtonNoSGBDM
            // 
            this.radioButtonNoSGBDM.Location = new System.Drawing.Point(23, 60);
            this.radioButtonNoSGBDM.Name = "radioButtonNoSGBDM";
            this.radioButtonNoSGBDM.Size = new System.Drawing.Size(314, 33);
            this.radioButtonNoSGBDM.TabIndex = 2;
            this.radioButtonNoSGBDM.TabStop = true;
            this.radioButtonNoSGBDM.Text = "Vous n\'en avez pas, le programme d\'installation en configurera un pour vous.";
            this.radioButtonNoSGBDM.UseVisualStyleBackColor = true;
            this.radioButtonNoSGBDM.CheckedChanged += new System.EventHandler(this.radioButtonNoSGBDM_CheckedChanged);
            // 
            // radioButtonLocal
            // 
            this.radioButtonLocal.Location = new System.Drawing.Point(23, 95);
            this.radioButtonLocal.Name = "radioButtonLocal";
            this.radioButtonLocal.Size = new System.Drawing.Size(314, 33);
            this.radioButtonLocal.TabIndex = 3;
            this.radioButtonLocal.TabStop = true;
            this.radioButtonLocal.Text = "Il y a déjà un serveur installé sur cette machine et vous souhaitez l\'utiliser.";
            this.radioButtonLocal.UseVisualStyleBackColor = true;
            this.radioButtonLocal.CheckedChanged += new System.EventHandler(this.radioButtonLocal_CheckedChanged);
            // 
            // labelIntro
            // 
            this.labelIntro.AutoSize = true;
            this.labelIntro.Location = new System.Drawing.Point(12, 43);
            this.labelIntro.Name = "labelIntro";
            this.labelIntro.Size = new System.Drawing.Size(294, 13);
            this.labelIntro.TabIndex = 1;
            this.labelIntro.Text = "Veuillez indiquer où trouver le serveur de bases de données :";
            // 
            // radioButtonRezo
            // 
            this.radioButtonRezo.Location = new System.Drawing.Point(23, 130);
            this.radioButtonRezo.Name = "radioButtonRezo";
            this.radioButtonRezo.Size = new System.Drawing.Size(314, 33);
            this.radioButtonRezo.TabIndex = 4;
            this.radioButtonRezo.TabStop = true;
            this.radioButtonRezo.Text = "Vous avez déjà un serveur installé sur votre réseau et vous souhaitez l\'utiliser " +
    "pour [ProductName].";
            this.radioButtonRezo.UseVisualStyleBackColor = true;
            this.radioButtonRezo.CheckedChanged += new System.EventHandler(this.radioButtonRezo_CheckedChanged);
            // 
            // labelAdresse
            // 
            this.labelAdresse.AutoSize = true;
            this.labelAdresse.Enabled = false;
            this.labelAdresse.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelAdresse.Location = new System.Drawing.Point(41, 170);
            this.labelAdresse.Name = "labelAdresse";
            this.labelAdresse.Size = new System.Drawing.Size(111, 13);
            this.labelAdresse.TabIndex = 10;
            this.labelAdresse.Text = "Indiquez ici son URL :";
            // 
            // textBoxAdresse
            // 
            this.textBoxAdresse.Enabled = false;
            this.textBoxAdresse.Location = new System.Drawing.Point(160, 167);
            this.textBoxAdresse.Name = "textBoxAdresse";
            this.textBoxAdresse.Size = new System.Drawing.Size(162, 20);
            this.textBoxAdresse.TabIndex = 5;
            // 
            // textBoxIdentifiant
            // 
            this.textBoxIdentifiant.Location = new System.Drawing.Point(127, 24);
            this.textBoxIdentifiant.Name = "textBoxIdentifiant";
            this.textBoxIdentifiant.Size = new System.Drawing.Size(156, 20);
            this.textBoxIdentifiant.TabIndex = 1;
            this.textBoxIdentifiant.Text = "postgres";
            this.textBoxIdentifiant.TextChanged += new System.EventHandler(this.textBoxIdentifiant_TextChanged);
            // 
            // labelIdent
            // 
            this.labelIdent.Location = new System.Drawing.Point(68, 27);
            this.labelIdent.Name = "labelIdent";
            this.labelIdent.Size = new System.Drawing.Size(53, 13);
            this.labelIdent.TabIndex = 0;
            this.labelIdent.Text = "Identifiant";
            this.labelIdent.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(127, 50);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(156, 20);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // labelPass
            // 
            this.labelPass.Location = new System.Drawing.Point(50, 53);
            this.labelPass.Name = "labelPass";
            this.labelPass.Size = new System.Drawing.Size(71, 13);
            this.labelPass.TabIndex = 2;
            this.labelPass.Text = "Mot de passe";
            this.labelPass.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBoxIdent
            // 
            this.groupBoxIdent.Controls.Add(this.textBoxBDDName);
            this.groupBoxIdent.Controls.Add(this.labelBDD);
            this.groupBoxIdent.Controls.Add(this.textBoxIdentifiant);
            this.groupBoxIdent.Controls.Add(this.textBoxPassword);
            this.groupBoxIdent.Controls.Add(this.labelIdent);
            this.groupBoxIdent.Controls.Add(this.labelPass);
            this.groupBoxIdent.Enabled = false;
            this.groupBoxIdent.Location = new System.Drawing.Point(23, 193);
            this.groupBoxIdent.Name = "groupBoxIdent";
            this.groupBoxIdent.Size = new System.Drawing.Size(299, 100);
            this.groupBoxIdent.TabIndex = 6;
            this.groupBoxIdent.TabStop = false;
            this.groupBoxIdent.Text = "Saisir vos identifiants de connexion pour ce serveur";
            // 
            // textBoxBDDName
            // 
            this.textBoxBDDName.Location = new System.Drawing.Point(127, 74);
            this.textBoxBDDName.Name = "textBoxBDDName";
            this.textBoxBDDName.Size = new System.Drawing.Size(156, 20);
            this.textBoxBDDName.TabIndex = 5;
            this.textBoxBDDName.Text = "postgres";
            // 
            // labelBDD
            // 
            this.labelBDD.Location = new System.Drawing.Point(6, 70);
            this.labelBDD.Name = "labelBDD";
            this.labelBDD.Size = new System.Drawing.Size(115, 28);
            this.labelBDD.TabIndex = 4;
            this.labelBDD.Text = "Base de données de connexion";
            this.labelBDD.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ParamGestionBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "ParamGestionBase";
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.groupBoxIdent.ResumeLayout(false);
            this.groupBoxIdent.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
