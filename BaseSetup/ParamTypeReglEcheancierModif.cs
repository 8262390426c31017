/*
 * Edits one regech row, whose only field here is its label, through overrides of the record base
 * class. CreationMetier or ModificationMetier builds the shared MetierRegEch. DataLoaded copies
 * its label into the text box and group title, PrepareData writes the text back, and CheckData
 * validates it and marks the text box on error.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using ObnoTor;
using Listes;
using TemplateRecord;
using SqlUIs = LienSGBDM.UIs;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepGestionBase;
using RepMetier;
using norteRo.Metier.BaseSetup;
using MelnoBex;

namespace BaseSetup
{
    public class ParamTypeReglEcheancierModif : RecordMetier
    {
        private VLabel     vLabelLibelle;
        private VGroupBox  vGroupMain;
        private BColumnHeader bColumnHeader1;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox;

        /// <summary>
        /// Set by CreationMetier or ModificationMetier; PrepareData, DataLoaded and CheckData
        /// dereference it, so one of those must have run first.
        /// </summary>
        MetierRegEch _MetierRegEch = null;

        private System.ComponentModel.IContainer
                       components = null;
        public ParamTypeReglEcheancierModif()
        {
            InitializeComponent();
        }
        
        protected override string GetSQLTableName()
        {
            return "regech";
        }
        
        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un type de règlement échéancier");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'un type de règlement échéancier");
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The record key is converted to a string, and the loading reader is wrapped in a
            // front-end context for the load.
            this._MetierRegEch = MetierRegEch.LoadFromRegEch(new ContexteFrontEnd (LoadingTraitment),
                                                                Convert.ToString(this._Reference));
            return this._MetierRegEch;
        }

        protected override CMetier CreationMetier()
        {
            this._MetierRegEch = new MetierRegEch();
            return this._MetierRegEch;
        }

        protected override void PrepareData()
        {
            // Base preparation runs first, then the edited label is copied into the business
            // object.
            base.PrepareData();
            _MetierRegEch.SetRegEchLibelle(schemaTextBox.Text);
        }
        
        protected override void DataLoaded(object LoadedData)
        {
            // The group title gains the label, e.g. "Type de règlement échéancier Virement" for
            // the label Virement.
            vGroupMain.Text += " " + this._MetierRegEch.GetRegEchLibelle();
            schemaTextBox.Text = this._MetierRegEch.GetRegEchLibelle();
        }
        
        protected override bool CheckData()
        {
            // Returns the business object's verdict, and the callback only adds feedback. Error
            // code 1 places a hot-spot marker on the label box; other codes add no marker here.
            return _MetierRegEch.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                int Erreur = e.Erreur;
                switch (Erreur)
                {
                    case 1:
                        new VCtrlHotSpot(schemaTextBox, 150994945);
                        break;
                }
            });
        }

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

        #region Code généré par le concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.vLabelLibelle = new MelnoBex.VLabel();
            this.schemaTextBox = new LienSGBDM.UIs.SchemaTextBox();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.vGroupMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vLabelLibelle);
            this.vGroupMain.Controls.Add(this.schemaTextBox);
            this.vGroupMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(237, 69);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Type de règlement échéancier";
            // 
            // vLabelLibelle
            // 
            this.vLabelLibelle.AutoSize = true;
            this.vLabelLibelle.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLibelle.Location = new System.Drawing.Point(6, 23);
            this.vLabelLibelle.Name = "vLabelLibelle";
            this.vLabelLibelle.Size = new System.Drawing.Size(37, 13);
            this.vLabelLibelle.TabIndex = 2;
            this.vLabelLibelle.Text = "&Libellé";
            // 
            // schemaTextBox
            // 
            this.schemaTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBox.Champs = "libelle";
            this.schemaTextBox.FileSchema = TableSchema;
            this.schemaTextBox.ForceColor = false;
            this.schemaTextBox.Location = new System.Drawing.Point(9, 40);
            this.schemaTextBox.Name = "schemaTextBox";
            this.schemaTextBox.Size = new System.Drawing.Size(222, 20);
            this.schemaTextBox.TabIndex = 1;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 270;
            // 
            // ParamTypeReglEcheancierModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupMain);
            this.Name = "ParamTypeReglEcheancierModif";
            this.Size = new System.Drawing.Size(237, 69);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
