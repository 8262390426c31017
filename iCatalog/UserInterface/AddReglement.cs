/*
 * A dialog that records one payment against a customer order. Choosing a payment mode in the
 * search box starts a background task that loads that mode into _CurrentReg. When the load
 * finishes, the dialog re-applies the mode's sign rule to the amount and enables Valider. On
 * Valider, the inputs are checked and an over-payment must be confirmed. A second background task
 * then adds the payment to the order and has the owner form record the order. The owner must be a
 * PrepareCde, and the dialog closes only if that task raised no error.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;
using LienSGBDM.UIs;
using TemplateObjet;
using DesignProgress;
using GestionBase.ClassWrite;
using sydaZo.GestionCdes;


namespace iCatalog.UserInterface
{
    public class AddReglement : ObnoTor.VForm
    {
        /// <summary>
        /// Set only by the second constructor; the parameterless one leaves it null. Its
        /// ResteAPayer bounds the amount check, and it receives the new payment.
        /// </summary>
        private CommandeClient _CurrentCde;
        /// <summary>
        /// Null until a payment mode has finished loading, and while it is null the amount's sign
        /// is not adjusted.
        /// </summary>
        private TReglement _CurrentReg;

        private VGroupBox vGroupBoxReglement;
        private SchemaNumericUpDown vNumericUpDownMontant;
        private VLabel vLabelMontant;
        private AvTextBox.AvRechFile avRechFileRegl;
        private VLabel vLabelRegl;
        private VButtonTemplate vButtonAnnuler;
        private VButtonTemplate vButtonValider;
        private FileSchema fileSi_ModReg;
        private System.ComponentModel.IContainer components = null;

        public AddReglement()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before the order is stored.
        /// </summary>
        public AddReglement(CommandeClient cdeclient) : this()
        {
            _CurrentCde = cdeclient;
        }

        private void vButtonValider_Click(object sender, EventArgs e)
        {
            SaveReglement();
        }

        /// <summary>
        /// Both checks always run, so each invalid control gets its own signal even when the first
        /// already failed. A zero amount is refused; a negative one passes.
        /// </summary>
        private bool CheckData()
        {
            bool r = true;

            if (!avRechFileRegl.CheckMustExist(true))
                r = false;

            if (vNumericUpDownMontant.Value == 0)
            {
                new ObnoTor.VCtrlHotSpot(vNumericUpDownMontant, 150994945);
                r = false;
            }
            return r;
        }

        private void SaveReglement()
        {
            if (!CheckData())
                return;

            // An over-payment asks for confirmation with No as the default button. For example,
            // with 100 left to pay and 120 entered, the question appears, and answering No
            // refocuses the amount and saves nothing.
            if (vNumericUpDownMontant.Value > _CurrentCde.ResteAPayer)
            {
                if (MessageBox.Show(LoadResources.LoadPack.Translate("Le montant saisi est supérieur au montant restant à payer, voulez-vous continuer ?"), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    vNumericUpDownMontant.Focus();
                    return;
                }
            }

            try
            {
                // The mode code and the amount are read into locals before the task starts, so the
                // background delegate uses the values from the moment of the click.
                string no_reglement = avRechFileRegl.Choix;
                if ((no_reglement != null) && (no_reglement != ""))
                {
                    decimal amount = vNumericUpDownMontant.Value;
                    Traitment tr = new Traitment();
                    tr.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        // Inside the task, the reader's RawTraitement callback adds the payment to
                        // the order. RecordCommande on the owner then runs after the reader, so
                        // the owner form must be a PrepareCde.
                        RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
                        Reader.RawTraitement += delegate(RepGestionSQL.SQLDirectReader Reader2)
                        {
                            _CurrentCde.AddReglement(Reader2, Reader2.SQLConnection, Parametre.CurrentUser.Params, no_reglement, amount, "");
                        };
                        Reader.Execute(Source);
                        ((PrepareCde)Owner).RecordCommande(Source);
                    };
                    tr.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // On an error the form stays open so the input can be corrected.
                        if (Error == null)
                            this.Close();
                    };
                    tr.BeginExecute(this);
                }
            }
            catch (Exception e) { logger.RensarenLogs.logs.AddError(e); }
        }

        private void vButtonAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void avRechFileRegl_DataValidated(object sender, EventArgs e)
        {
            Traitment tr = new Traitment();
            // Valider stays disabled while the mode loads, and is re-enabled only when the load
            // completes without error.
            vButtonValider.Enabled = false;
            tr.TraitmentProc += loadingReg_TraitmentProc;
            tr.TraitmentComplete += loadingReg_TraitmentComplete;
            // The chosen code travels through the task's ContextData and then the reader's, and
            // arrives as a string in RegsReader_RawTraitement.
            tr.ContextData = avRechFileRegl.Choix;
            tr.BeginExecute(this);
        }

        private void loadingReg_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Calling the handler by hand applies the new mode's sign rule to an amount that
                // was typed before the mode was chosen.
                vNumericUpDownMontant_ValueChanged(vNumericUpDownMontant, EventArgs.Empty);
                vButtonValider.Enabled = true;
                vNumericUpDownMontant.Focus();
            }
        }

        private void loadingReg_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
            Reader.ContextData = Source.ContextData;
            Reader.RawTraitement+=new RepGestionSQL.SQLDirectReader.RawTraitementEventHandler(RegsReader_RawTraitement);
            Reader.Execute(Source);
        }

        void RegsReader_RawTraitement(RepGestionSQL.SQLDirectReader Reader)
        {
            // The payment object is built for the chosen mode, dated now.
            _CurrentReg = TReglement.CreateOnReglement((string)Reader.ContextData, DateTime.Now, Reader);
        }

        private void vNumericUpDownMontant_ValueChanged(object sender, EventArgs e)
        {
            if (_CurrentReg != null)
            {
                decimal m = vNumericUpDownMontant.Value;
                decimal vm = m;
                // With the Negatif flag, 50 becomes -50, and with the Positif flag, -30 becomes
                // 30. Zero is never changed. Writing Value back only when it differs means the
                // re-raised ValueChanged finds nothing left to change.
                if (m > 0 && ((_CurrentReg.ComportementReglement & DalvaFen.ComportementReglement.Negatif) == DalvaFen.ComportementReglement.Negatif))
                {
                    vm = -Math.Abs(m);
                }
                else if (m < 0 && ((_CurrentReg.ComportementReglement & DalvaFen.ComportementReglement.Positif) == DalvaFen.ComportementReglement.Positif))
                {
                    vm = Math.Abs(m);
                }
                if (vm != m)
                    vNumericUpDownMontant.Value = vm;
            }
        }

        #region VegaDesignerGenerated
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
            this.components = new System.ComponentModel.Container();
            this.vGroupBoxReglement = new MelnoBex.VGroupBox();
            this.vLabelRegl = new MelnoBex.VLabel();
            this.avRechFileRegl = new AvTextBox.AvRechFile();
            this.vNumericUpDownMontant = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileSi_ModReg = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabelMontant = new MelnoBex.VLabel();
            this.vButtonAnnuler = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonValider = new MelnoBex.Templates.VButtonTemplate();
            this.vGroupBoxReglement.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBoxReglement
            // 
            this.vGroupBoxReglement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxReglement.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxReglement.Controls.Add(this.vLabelRegl);
            this.vGroupBoxReglement.Controls.Add(this.avRechFileRegl);
            this.vGroupBoxReglement.Controls.Add(this.vNumericUpDownMontant);
            this.vGroupBoxReglement.Controls.Add(this.vLabelMontant);
            this.vGroupBoxReglement.Location = new System.Drawing.Point(12, 12);
            this.vGroupBoxReglement.Name = "vGroupBoxReglement";
            this.vGroupBoxReglement.Size = new System.Drawing.Size(275, 80);
            this.vGroupBoxReglement.TabIndex = 0;
            this.vGroupBoxReglement.TabStop = false;
            this.vGroupBoxReglement.Text = "Ajouter un nouveau règlement";
            this.vToolTip.SetToolTip(this.vGroupBoxReglement, "");
            // 
            // vLabelRegl
            // 
            this.vLabelRegl.AutoSize = true;
            this.vLabelRegl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelRegl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelRegl.Location = new System.Drawing.Point(6, 24);
            this.vLabelRegl.Name = "vLabelRegl";
            this.vLabelRegl.Size = new System.Drawing.Size(58, 13);
            this.vLabelRegl.TabIndex = 0;
            this.vLabelRegl.Text = "&Règlement";
            this.vToolTip.SetToolTip(this.vLabelRegl, "");
            // 
            // avRechFileRegl
            // 
            this.avRechFileRegl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFileRegl.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileRegl.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileRegl.IgnoreRef = "";
            this.avRechFileRegl.Location = new System.Drawing.Point(71, 19);
            this.avRechFileRegl.Name = "avRechFileRegl";
            this.avRechFileRegl.PreActiveRechereche = false;
            this.avRechFileRegl.Size = new System.Drawing.Size(198, 21);
            this.avRechFileRegl.TabIndex = 1;
            this.avRechFileRegl.TableToUse = AvTextBox.AvRechFile.table.Reglement;
            this.avRechFileRegl.Titre = "";
            this.vToolTip.SetToolTip(this.avRechFileRegl, "");
            this.avRechFileRegl.DataValidated += new System.EventHandler(this.avRechFileRegl_DataValidated);
            // 
            // vNumericUpDownMontant
            // 
            this.vNumericUpDownMontant.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownMontant.Champs = "rg ";
            this.vNumericUpDownMontant.FileSchema = this.fileSi_ModReg;
            this.vNumericUpDownMontant.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownMontant.Location = new System.Drawing.Point(71, 46);
            this.vNumericUpDownMontant.Name = "vNumericUpDownMontant";
            this.vNumericUpDownMontant.Negatif = true;
            this.vNumericUpDownMontant.Size = new System.Drawing.Size(76, 21);
            this.vNumericUpDownMontant.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vNumericUpDownMontant, "");
            this.vNumericUpDownMontant.ValueChanged += new System.EventHandler(this.vNumericUpDownMontant_ValueChanged);
            // 
            // fileSi_ModReg
            // 
            this.fileSi_ModReg.Table = "si_modreg";
            // 
            // vLabelMontant
            // 
            this.vLabelMontant.AutoSize = true;
            this.vLabelMontant.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMontant.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMontant.Location = new System.Drawing.Point(6, 51);
            this.vLabelMontant.Name = "vLabelMontant";
            this.vLabelMontant.Size = new System.Drawing.Size(46, 13);
            this.vLabelMontant.TabIndex = 4;
            this.vLabelMontant.Text = "&Montant";
            this.vToolTip.SetToolTip(this.vLabelMontant, "");
            // 
            // vButtonAnnuler
            // 
            this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonAnnuler.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonAnnuler.IconSize = 32;
            this.vButtonAnnuler.Image = null;
            this.vButtonAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonAnnuler.ImageFromIconPack = "Annuler";
            this.vButtonAnnuler.Location = new System.Drawing.Point(212, 98);
            this.vButtonAnnuler.MultiLineLabel = true;
            this.vButtonAnnuler.Name = "vButtonAnnuler";
            this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
            this.vButtonAnnuler.TabIndex = 1;
            this.vButtonAnnuler.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonAnnuler.UseVisualStyleBackColor = true;
            this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
            // 
            // vButtonValider
            // 
            this.vButtonValider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonValider.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonValider.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonValider.IconSize = 32;
            this.vButtonValider.Image = null;
            this.vButtonValider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonValider.ImageFromIconPack = "Ok";
            this.vButtonValider.Location = new System.Drawing.Point(131, 98);
            this.vButtonValider.MultiLineLabel = true;
            this.vButtonValider.Name = "vButtonValider";
            this.vButtonValider.Size = new System.Drawing.Size(75, 23);
            this.vButtonValider.TabIndex = 2;
            this.vButtonValider.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonValider, "Valide les modifications et ferme la fenêtre");
            this.vButtonValider.UseVisualStyleBackColor = true;
            this.vButtonValider.Click += new System.EventHandler(this.vButtonValider_Click);
            // 
            // AddReglement
            // 
            this.AcceptButton = this.vButtonValider;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonAnnuler;
            this.ClientSize = new System.Drawing.Size(307, 135);
            this.Controls.Add(this.vButtonValider);
            this.Controls.Add(this.vButtonAnnuler);
            this.Controls.Add(this.vGroupBoxReglement);
            this.MaximumSize = new System.Drawing.Size(315, 169);
            this.MinimumSize = new System.Drawing.Size(315, 169);
            this.Name = "AddReglement";
            this.Text = "Ajout d\'un règlement";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBoxReglement.ResumeLayout(false);
            this.vGroupBoxReglement.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
