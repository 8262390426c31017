/*
 * A dialog that lists the addresses of an order's client and makes the selected one the order's
 * delivery or billing address. The constructor's address type decides which of the two is set and
 * which suffix is added to the window title. On Select, a background task loads the chosen address
 * by number, stores it on the order, records the order through the owner form (which must be a
 * PrepareCde), and then closes the dialog.
 */
using System;
using TypeAdresse = DalvaFen.TypeAdresses;
using System.Windows.Forms;
using Clients.TabForms;
using InfosReaders;
using MelnoBex;
using MelnoBex.Templates;
using TemplateObjet;
using DesignProgress;
using sydaZo.GestionCdes;


namespace iCatalog.UserInterface
{
    public class ChangeAdresse : ObnoTor.VForm
    {
        private TypeAdresse _TypeAdresse;
        private CommandeClient _CdeClient;

        private VButtonTemplate vButtonClose;
        private VButtonTemplate vButtonSelect;
        private BrowseAdresses browseAdresses1;
        private VGroupBox vGroupBox1;
        private System.ComponentModel.IContainer components = null;


        public ChangeAdresse()
            : base() 
        {
            InitializeComponent();
        }

        public ChangeAdresse(TypeAdresse TypeAdresse, CommandeClient cdeclient) : this()
        {
            _CdeClient = cdeclient;
            _TypeAdresse = TypeAdresse;
            // Any type other than Facturation gets the delivery suffix.
            if (TypeAdresse == TypeAdresse.Facturation)
                Text += " facturation";
            else
                Text += " livraison";

            // The list is filled from the client's member number.
            browseAdresses1.LoadFromTabForm(cdeclient.Client.NoMembre);
        }

        private void vButtonSelect_Click(object sender, EventArgs e)
        {
            // Without a valid selection the click does nothing and the dialog stays open.
            if (browseAdresses1.browse1.SelectValide())
            {
                try
                {
                    string no_adresse = Convert.ToString(browseAdresses1.browse1.ChampDeReference);
                    Traitment tr = new Traitment();
                    tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        InfosAdresse ia = InfosAdresse.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, no_adresse);
                        // Livraison sets the delivery address, and every other type sets the
                        // billing address.
                        if (_TypeAdresse == TypeAdresse.Livraison)
                            _CdeClient.SetAdresseLivraison(ia);
                        else
                            _CdeClient.SetAdresseFacturation(ia);

                        ((PrepareCde)Owner).RecordCommande(Source);
                    };
                    tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // The dialog closes whether or not the task raised an error.
                        this.Close();
                    };
                    tr.BeginExecute(this);
                }
                catch (Exception excep) { logger.RensarenLogs.logs.AddError(excep); }
            }
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region VegaDesignerGenerated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonSelect = new MelnoBex.Templates.VButtonTemplate();
            this.browseAdresses1 = new Clients.TabForms.BrowseAdresses();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.Image = null;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(545, 310);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 0;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonSelect.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Select;
            this.vButtonSelect.IconSize = 32;
            this.vButtonSelect.Image = null;
            this.vButtonSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSelect.ImageFromIconPack = "Ok";
            this.vButtonSelect.Location = new System.Drawing.Point(517, 263);
            this.vButtonSelect.MultiLineLabel = true;
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.Size = new System.Drawing.Size(91, 23);
            this.vButtonSelect.TabIndex = 1;
            this.vButtonSelect.Text = "Sé&lectionner";
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            this.vButtonSelect.UseVisualStyleBackColor = true;
            this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
            // 
            // browseAdresses1
            // 
            this.browseAdresses1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseAdresses1.BackColor = System.Drawing.SystemColors.Control;
            this.browseAdresses1.BrowseParent = null;
            this.browseAdresses1.Location = new System.Drawing.Point(6, 19);
            this.browseAdresses1.Name = "browseAdresses1";
            this.browseAdresses1.ShowButtonAdrPrincipale = false;
            this.browseAdresses1.Size = new System.Drawing.Size(602, 267);
            this.browseAdresses1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.browseAdresses1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vButtonSelect);
            this.vGroupBox1.Controls.Add(this.browseAdresses1);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(614, 292);
            this.vGroupBox1.TabIndex = 3;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Sélectionner une adresse";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // ChangeAdresse
            // 
            this.AcceptButton = this.vButtonSelect;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonClose;
            this.ClientSize = new System.Drawing.Size(638, 345);
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vButtonClose);
            this.Name = "ChangeAdresse";
            this.Text = "Changement de l\'adresse de";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
