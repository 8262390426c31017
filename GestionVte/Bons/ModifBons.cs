/*
 * Edit form for one row of the bon table. ReceiptSQLData fills the controls from the columns
 * listed in SqlSelect, and CheckData validates them. The Instruction overrides then turn the
 * form's state into update or delete instructions. The client lookup is enabled, validated and
 * written only while vCheckClient is ticked. A date control left unused stands for no validity
 * date.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateRecord;
using TemplateObjet;
using LoadResources;
using GestionBase;
using AvTextBox;
using ObnoTor;
using Parametre;
using Browse;
using MelnoBex;
using DalvaFen;

namespace GestionVte.Bons
{
    /// <summary>
    /// The RecordSQLObject overrides supply the table name, the titles, data loading, validation
    /// and instructions. IdTable and SqlSelect are set at the end of InitializeComponent.
    /// </summary>
    sealed internal class ModifBons : RecordSQLObject
    {
        #region Var

        private VGroupBox vGroupBox1;
        private MelnoBex.VLabel vLabel2;
        private LienSGBDM.UIs.SchemaNumericUpDown vMontant;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.AvComboBoxEnum vtypeBon;
		private LienSGBDM.UIs.SchemaTextBox vlibelle;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VLabel vLabel5;
		private AvDateNull vDate;
        private MelnoBex.VCheckBox vCheckClient;
        private AvTextBox.AvRechFile vClient;
        private MelnoBex.VLabel vLabel6;

        #endregion
		
		System.ComponentModel.IContainer components = null;
		public ModifBons()
			: base()
		{
			InitializeComponent();
		}

        #region Evenements

        /// <summary>
        /// ReceiptSQLData sets Checked, so loading a row that has a member number also enables
        /// vClient through this handler whenever the value changes.
        /// </summary>
        private void vCheckClient_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckClient.Checked)
                vClient.Enabled = true;
            else
                vClient.Enabled = false;
        }

        #endregion

        #region Méthodes Virtuelles
        
        protected override string GetSQLTableName()
        {
            return ("bon");
        }

        #endregion

        #region GetTitleOn

        protected override string GetTitleOnCreate()
        {
            return (LoadPack.Translate("Création d'un bon"));
        }

        protected override string GetTitleOnUpdate()
        {
            return (LoadPack.Translate("Mise à jour d'un bon"));
        }

        #endregion

        #region Receipt

        /// <summary>
        /// SqlData follows the column order of SqlSelect: 0 montant, 1 type_bon, 2 libelle, 3
        /// date_validite, 4 no_membre. The base call runs before the controls are filled.
        /// </summary>
        protected override void ReceiptSQLData(string[] SqlData)
        {
			base.ReceiptSQLData(SqlData);
            
            vMontant.Value = Convert.ToDecimal(SqlData[0]);
            // type_bon is stored as an integer and cast back to the TType_Bon enum that the combo
            // lists, so "2" becomes (TType_Bon)2.
            vtypeBon.SelectedItem = (DalvaFen.TType_Bon)Convert.ToInt32(SqlData[1]);
            vlibelle.Text = SqlData[2];
            // A null or empty date column leaves the date control unused, and InstructionUpdate
            // then sends DateTime.MinValue.
            if (SqlData[3] == null || SqlData[3] == "")
                vDate.IsUsed = false;
            else
            {
                vDate.IsUsed = true;
                vDate.Date = StringSQL.FromSQLDateTime(SqlData[3]);
            }
            // An empty no_membre clears the box. vClient.Choix keeps whatever it held before.
            if (SqlData[4] == null || SqlData[4] == "")
                vCheckClient.Checked = false;
            else
            {
                vCheckClient.Checked = true;
                vClient.Choix = SqlData[4];
            }
        }

        #endregion

        #region CheckData

        /// <summary>
        /// Every rule is checked instead of stopping at the first failure, so each bad field gets
        /// its own hot spot. The method returns false if any rule fails.
        /// </summary>
        protected override bool CheckData()
        {
            bool ok = true;

            if (vlibelle.Text == "")
            {
                new VCtrlHotSpot(vlibelle, 150994945);
                ok = false;
            }
            // A zero amount is rejected in the same way as an empty label.
            if (vMontant.Value == 0)
            {
                new VCtrlHotSpot(vMontant, 150994945);
                ok = false;
            }
            // The client has to exist only when the box is ticked.
            if (vCheckClient.Checked)
                if (!vClient.CheckMustExist(true))
                    ok = false;

            return (ok);
        }

        #endregion

        #region Instruction

        protected override RepGestionBase.Replication.Instruction InstructionAdd()
        {
            return (null);
        }

        /// <summary>
        /// An unticked client is sent as an empty string and an unused date as DateTime.MinValue.
        /// </summary>
        protected override RepGestionBase.Replication.Instruction InstructionUpdate(string reference)
        {
            string client = "";
            if (vCheckClient.Checked)
                client = vClient.Choix;
            DateTime DtDate = DateTime.MinValue;
            if (vDate.IsUsed)
                DtDate = vDate.Date;

            return (GestionBase.Update.Bon(vlibelle.Text, DtDate, (DalvaFen.TType_Bon)vtypeBon.SelectedItem,client, reference));
        }

        /// <summary>
        /// The reference and the Quarantaine value are passed straight through to Delete.Bon.
        /// </summary>
        protected override RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return (Delete.Bon(reference, Quarantaine));
        }

        #endregion

		#region Dispose
		//Overrided method Dispose :

		protected override void Dispose(bool disposing)
		{
			// Disposes only the designer container, and only on an explicit Dispose, before the
			// base cleanup.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Code généré par le Concepteur Windows Form

		
        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vCheckClient = new MelnoBex.VCheckBox();
            this.vClient = new AvTextBox.AvRechFile();
            this.vLabel6 = new MelnoBex.VLabel();
            this.vDate = new ObnoTor.AvDateNull();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vlibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.vtypeBon = new MelnoBex.AvComboBoxEnum();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vMontant = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vCheckClient);
            this.vGroupBox1.Controls.Add(this.vClient);
            this.vGroupBox1.Controls.Add(this.vLabel6);
            this.vGroupBox1.Controls.Add(this.vDate);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Controls.Add(this.vlibelle);
            this.vGroupBox1.Controls.Add(this.vtypeBon);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vMontant);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(324, 162);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Bon";
            // 
            // vCheckClient
            // 
            this.vCheckClient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckClient.AutoSize = true;
            this.vCheckClient.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckClient.ImageFromIconPack = null;
            this.vCheckClient.Location = new System.Drawing.Point(148, 136);
            this.vCheckClient.Name = "vCheckClient";
            this.vCheckClient.Size = new System.Drawing.Size(15, 14);
            this.vCheckClient.TabIndex = 9;
            this.vCheckClient.UseVisualStyleBackColor = true;
            this.vCheckClient.CheckedChanged += new System.EventHandler(this.vCheckClient_CheckedChanged);
            // 
            // vClient
            // 
            this.vClient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vClient.BackColor = System.Drawing.SystemColors.Control;
            this.vClient.Enabled = false;
            this.vClient.FormSize = new System.Drawing.Size(0, 0);
            this.vClient.IgnoreRef = "";
            this.vClient.Location = new System.Drawing.Point(172, 132);
            this.vClient.Name = "vClient";
            this.vClient.Size = new System.Drawing.Size(146, 21);
            this.vClient.TableToUse = AvTextBox.AvRechFile.table.Membre;
            this.vClient.TabIndex = 10;
            this.vClient.Titre = "";
            // 
            // vLabel6
            // 
            this.vLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(6, 132);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(162, 21);
            this.vLabel6.TabIndex = 8;
            this.vLabel6.Text = "&Client";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDate
            // 
            this.vDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vDate.BackColor = System.Drawing.SystemColors.Control;
            this.vDate.IsUsed = false;
            this.vDate.Location = new System.Drawing.Point(148, 106);
            this.vDate.Name = "vDate";
            this.vDate.Size = new System.Drawing.Size(170, 20);
            this.vDate.TabIndex = 7;
            this.vToolTip.SetToolTip(this.vDate, "Date de validité");
            // 
            // vLabel5
            // 
            this.vLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(6, 106);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(162, 21);
            this.vLabel5.TabIndex = 6;
            this.vLabel5.Text = "&Date de validité";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 76);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(136, 20);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "&Libellé";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vlibelle
			// 
			this.vlibelle.Champs = "libelle";
			this.vlibelle.FileSchema = this.TableSchema;
            this.vlibelle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vlibelle.ForceColor = false;
            this.vlibelle.Location = new System.Drawing.Point(148, 76);
            this.vlibelle.Name = "vlibelle";
            this.vlibelle.Size = new System.Drawing.Size(170, 20);
            this.vlibelle.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vlibelle, "Libellé");
            // 
            // vtypeBon
            // 
			this.vtypeBon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vtypeBon.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.vtypeBon.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vtypeBon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vtypeBon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vtypeBon.DropDownWidth = 124;
            this.vtypeBon.Enumeration = "DalvaFen.TType_Bon, DalvaFen";
			this.vtypeBon.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vtypeBon.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vtypeBon.FormattingEnabled = true;
            this.vtypeBon.Location = new System.Drawing.Point(197, 49);
            this.vtypeBon.Name = "vtypeBon";
            this.vtypeBon.Size = new System.Drawing.Size(121, 21);
            this.vtypeBon.TabIndex = 3;
            this.vtypeBon.Tag = "Type de bons";
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 49);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(185, 21);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "&Type de bons";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vMontant
            // 
			this.vMontant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vMontant.BackColor = System.Drawing.SystemColors.Window;
			this.vMontant.Champs = "montant";
            this.vMontant.Enabled = false;
			this.vMontant.FileSchema = this.TableSchema;
			this.vMontant.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vMontant.Increment = new System.Decimal(new int[] {
            1,
            0,
            0,
            0});
			this.vMontant.Location = new System.Drawing.Point(197, 22);
			this.vMontant.Maximum = new System.Decimal(new int[] {
            100,
            0,
            0,
            0});
			this.vMontant.Minimum = new System.Decimal(new int[] {
            0,
            0,
            0,
            0});
			this.vMontant.Name = "vMontant";
			this.vMontant.SelectionLength = 0;
			this.vMontant.SelectionStart = 0;
			this.vMontant.Size = new System.Drawing.Size(121, 21);
			this.vMontant.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vMontant, "Montant des bons");
			this.vMontant.Value = new System.Decimal(new int[] {
            0,
            0,
            0,
            0});
			this.vMontant.ValueDouble = 0;
			this.vMontant.ValueInt = 0;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 22);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(185, 21);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Montant des bons";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModifBons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.IdTable = "no_bon";
            this.Name = "ModifBons";
            this.Size = new System.Drawing.Size(324, 162);
            this.SqlSelect = "montant, type_bon, libelle,  date_validite, no_membre, no_bon FROM bon";
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion

    }
}
