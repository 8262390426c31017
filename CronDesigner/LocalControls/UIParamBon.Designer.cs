namespace CronDesigner.LocalControls
{
    partial class UIParamBon
    {
        private System.ComponentModel.IContainer components = null;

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
            this.vGroupBox2 = new MelnoBex.VGroupBox();
            this.vCheckBoxCategories = new MelnoBex.VCheckBox();
            this.vCheckBoxMSec = new MelnoBex.VCheckBox();
            this.vCheckBoxMarque = new MelnoBex.VCheckBox();
            this.vCheckBoxFullRFS = new MelnoBex.VCheckBox();
            this.vCB_LibCrit = new MelnoBex.VCheckBox();
            this.vCB_LibMod = new MelnoBex.VCheckBox();
            this.vCB_PAMP = new MelnoBex.VCheckBox();
            this.vCB_DateLiv = new MelnoBex.VCheckBox();
            this.vCB_PVTTC = new MelnoBex.VCheckBox();
            this.vCB_PAHT = new MelnoBex.VCheckBox();
            this.vCB_Mult = new MelnoBex.VCheckBox();
            this.vCB_PVUHT = new MelnoBex.VCheckBox();
            this.vCB_PAUHT = new MelnoBex.VCheckBox();
            this.vCheckBoxPVS = new MelnoBex.VCheckBox();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vCheckBoxPVS);
            this.vGroupBox2.Controls.Add(this.vCheckBoxCategories);
            this.vGroupBox2.Controls.Add(this.vCheckBoxMSec);
            this.vGroupBox2.Controls.Add(this.vCheckBoxMarque);
            this.vGroupBox2.Controls.Add(this.vCheckBoxFullRFS);
            this.vGroupBox2.Controls.Add(this.vCB_LibCrit);
            this.vGroupBox2.Controls.Add(this.vCB_LibMod);
            this.vGroupBox2.Controls.Add(this.vCB_PAMP);
            this.vGroupBox2.Controls.Add(this.vCB_DateLiv);
            this.vGroupBox2.Controls.Add(this.vCB_PVTTC);
            this.vGroupBox2.Controls.Add(this.vCB_PAHT);
            this.vGroupBox2.Controls.Add(this.vCB_Mult);
            this.vGroupBox2.Controls.Add(this.vCB_PVUHT);
            this.vGroupBox2.Controls.Add(this.vCB_PAUHT);
            this.vGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(278, 333);
            this.vGroupBox2.TabIndex = 1;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Options d'éditions de &bons";
            // 
            // vCheckBoxCategories
            // 
            this.vCheckBoxCategories.AutoSize = true;
            this.vCheckBoxCategories.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCategories.ImageFromIconPack = null;
            this.vCheckBoxCategories.Location = new System.Drawing.Point(18, 212);
            this.vCheckBoxCategories.Name = "vCheckBoxCategories";
            this.vCheckBoxCategories.Size = new System.Drawing.Size(234, 17);
            this.vCheckBoxCategories.TabIndex = 12;
            this.vCheckBoxCategories.Text = "Inclure les libellés des catégories si existants";
            this.vCheckBoxCategories.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxMSec
            // 
            this.vCheckBoxMSec.AutoSize = true;
            this.vCheckBoxMSec.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMSec.ImageFromIconPack = null;
            this.vCheckBoxMSec.Location = new System.Drawing.Point(18, 275);
            this.vCheckBoxMSec.Name = "vCheckBoxMSec";
            this.vCheckBoxMSec.Size = new System.Drawing.Size(239, 17);
            this.vCheckBoxMSec.TabIndex = 11;
            this.vCheckBoxMSec.Text = "Editer les bons dans leur monnaie secondaire";
            this.vCheckBoxMSec.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxMarque
            // 
            this.vCheckBoxMarque.AutoSize = true;
            this.vCheckBoxMarque.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMarque.ImageFromIconPack = null;
            this.vCheckBoxMarque.Location = new System.Drawing.Point(18, 254);
            this.vCheckBoxMarque.Name = "vCheckBoxMarque";
            this.vCheckBoxMarque.Size = new System.Drawing.Size(186, 17);
            this.vCheckBoxMarque.TabIndex = 10;
            this.vCheckBoxMarque.Text = "Inclure les informations de marque";
            this.vCheckBoxMarque.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxFullRFS
            // 
            this.vCheckBoxFullRFS.AutoSize = true;
            this.vCheckBoxFullRFS.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxFullRFS.ImageFromIconPack = null;
            this.vCheckBoxFullRFS.Location = new System.Drawing.Point(18, 233);
            this.vCheckBoxFullRFS.Name = "vCheckBoxFullRFS";
            this.vCheckBoxFullRFS.Size = new System.Drawing.Size(213, 17);
            this.vCheckBoxFullRFS.TabIndex = 9;
            this.vCheckBoxFullRFS.Text = "Utiliser le nom complet des sous-familles";
            this.vCheckBoxFullRFS.UseVisualStyleBackColor = true;
            // 
            // vCB_LibCrit
            // 
            this.vCB_LibCrit.AutoSize = true;
            this.vCB_LibCrit.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_LibCrit.ImageFromIconPack = null;
            this.vCB_LibCrit.Location = new System.Drawing.Point(18, 191);
            this.vCB_LibCrit.Name = "vCB_LibCrit";
            this.vCB_LibCrit.Size = new System.Drawing.Size(241, 17);
            this.vCB_LibCrit.TabIndex = 8;
            this.vCB_LibCrit.Text = "Inclure le libellé critère (déclinaison) si existant";
            this.vCB_LibCrit.UseVisualStyleBackColor = true;
            // 
            // vCB_LibMod
            // 
            this.vCB_LibMod.AutoSize = true;
            this.vCB_LibMod.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_LibMod.ImageFromIconPack = null;
            this.vCB_LibMod.Location = new System.Drawing.Point(18, 170);
            this.vCB_LibMod.Name = "vCB_LibMod";
            this.vCB_LibMod.Size = new System.Drawing.Size(184, 17);
            this.vCB_LibMod.TabIndex = 7;
            this.vCB_LibMod.Text = "Inclure le libellé modèle si existant";
            this.vCB_LibMod.UseVisualStyleBackColor = true;
            // 
            // vCB_PAMP
            // 
            this.vCB_PAMP.AutoSize = true;
            this.vCB_PAMP.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAMP.ImageFromIconPack = null;
            this.vCB_PAMP.Location = new System.Drawing.Point(18, 149);
            this.vCB_PAMP.Name = "vCB_PAMP";
            this.vCB_PAMP.Size = new System.Drawing.Size(226, 17);
            this.vCB_PAMP.TabIndex = 6;
            this.vCB_PAMP.Text = "Considérer le PAMP au lieu du prix d'achat";
            this.vCB_PAMP.UseVisualStyleBackColor = true;
            // 
            // vCB_DateLiv
            // 
            this.vCB_DateLiv.AutoSize = true;
            this.vCB_DateLiv.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_DateLiv.ImageFromIconPack = null;
            this.vCB_DateLiv.Location = new System.Drawing.Point(18, 128);
            this.vCB_DateLiv.Name = "vCB_DateLiv";
            this.vCB_DateLiv.Size = new System.Drawing.Size(229, 17);
            this.vCB_DateLiv.TabIndex = 5;
            this.vCB_DateLiv.Text = "Présenter la date de livraison prévisionnelle";
            this.vCB_DateLiv.UseVisualStyleBackColor = true;
            // 
            // vCB_PVTTC
            // 
            this.vCB_PVTTC.AutoSize = true;
            this.vCB_PVTTC.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PVTTC.ImageFromIconPack = null;
            this.vCB_PVTTC.Location = new System.Drawing.Point(18, 107);
            this.vCB_PVTTC.Name = "vCB_PVTTC";
            this.vCB_PVTTC.Size = new System.Drawing.Size(212, 17);
            this.vCB_PVTTC.TabIndex = 4;
            this.vCB_PVTTC.Text = "Afficher le total théorique de vente TTC";
            this.vCB_PVTTC.UseVisualStyleBackColor = true;
            // 
            // vCB_PAHT
            // 
            this.vCB_PAHT.AutoSize = true;
            this.vCB_PAHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAHT.ImageFromIconPack = null;
            this.vCB_PAHT.Location = new System.Drawing.Point(18, 86);
            this.vCB_PAHT.Name = "vCB_PAHT";
            this.vCB_PAHT.Size = new System.Drawing.Size(171, 17);
            this.vCB_PAHT.TabIndex = 3;
            this.vCB_PAHT.Text = "Afficher le prix d'achat HT total";
            this.vCB_PAHT.UseVisualStyleBackColor = true;
            // 
            // vCB_Mult
            // 
            this.vCB_Mult.AutoSize = true;
            this.vCB_Mult.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_Mult.ImageFromIconPack = null;
            this.vCB_Mult.Location = new System.Drawing.Point(18, 65);
            this.vCB_Mult.Name = "vCB_Mult";
            this.vCB_Mult.Size = new System.Drawing.Size(187, 17);
            this.vCB_Mult.TabIndex = 2;
            this.vCB_Mult.Text = "Présenter le multiplicateur pratiqué";
            this.vCB_Mult.UseVisualStyleBackColor = true;
            // 
            // vCB_PVUHT
            // 
            this.vCB_PVUHT.AutoSize = true;
            this.vCB_PVUHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PVUHT.ImageFromIconPack = null;
            this.vCB_PVUHT.Location = new System.Drawing.Point(18, 44);
            this.vCB_PVUHT.Name = "vCB_PVUHT";
            this.vCB_PVUHT.Size = new System.Drawing.Size(198, 17);
            this.vCB_PVUHT.TabIndex = 1;
            this.vCB_PVUHT.Text = "Afficher le prix de vente TTC unitaire";
            this.vCB_PVUHT.UseVisualStyleBackColor = true;
            // 
            // vCB_PAUHT
            // 
            this.vCB_PAUHT.AutoSize = true;
            this.vCB_PAUHT.BackColor = System.Drawing.SystemColors.Control;
            this.vCB_PAUHT.ImageFromIconPack = null;
            this.vCB_PAUHT.Location = new System.Drawing.Point(18, 23);
            this.vCB_PAUHT.Name = "vCB_PAUHT";
            this.vCB_PAUHT.Size = new System.Drawing.Size(185, 17);
            this.vCB_PAUHT.TabIndex = 0;
            this.vCB_PAUHT.Text = "Afficher le prix d'achat HT unitaire";
            this.vCB_PAUHT.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxPVS
            // 
            this.vCheckBoxPVS.AutoSize = true;
            this.vCheckBoxPVS.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxPVS.ImageFromIconPack = null;
            this.vCheckBoxPVS.Location = new System.Drawing.Point(18, 298);
            this.vCheckBoxPVS.Name = "vCheckBoxPVS";
            this.vCheckBoxPVS.Size = new System.Drawing.Size(218, 17);
            this.vCheckBoxPVS.TabIndex = 13;
            this.vCheckBoxPVS.Text = "Faire figurer le prix promotionnel en cours";
            this.vCheckBoxPVS.UseVisualStyleBackColor = true;
            // 
            // UIParamBon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox2);
            this.Name = "UIParamBon";
            this.Size = new System.Drawing.Size(278, 333);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.VCheckBox vCB_PAMP;
        private MelnoBex.VCheckBox vCB_DateLiv;
        private MelnoBex.VCheckBox vCB_PVTTC;
        private MelnoBex.VCheckBox vCB_PAHT;
        private MelnoBex.VCheckBox vCB_Mult;
        private MelnoBex.VCheckBox vCB_PVUHT;
        private MelnoBex.VCheckBox vCB_PAUHT;
        private MelnoBex.VCheckBox vCB_LibCrit;
        private MelnoBex.VCheckBox vCB_LibMod;
        private MelnoBex.VCheckBox vCheckBoxMarque;
        private MelnoBex.VCheckBox vCheckBoxFullRFS;
        private MelnoBex.VCheckBox vCheckBoxMSec;
        private MelnoBex.VCheckBox vCheckBoxCategories;
        private MelnoBex.VCheckBox vCheckBoxPVS;
    }
}
