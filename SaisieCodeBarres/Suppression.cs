/*
 * Lets a user pick one date or an inclusive date range and any of five barcode-entry types, then
 * flags the matching rows as quarantined instead of deleting them. vSupprimer_Click builds one
 * date condition shared by all types and adds one conditional update per checked type. It then
 * hands the batch to SGBDM.SendToReplicateur, with AfterDelete as the reply handler. AfterDelete
 * throws on a failed reply and otherwise unchecks every type; the Fermer button regenerates the
 * caller's browse list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using Filters;
using Browse;
using DalvaFen;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using ObnoTor;
using LienSGBDM;
using MelnoBex;

namespace SaisieCodeBarres
{
    public class Suppression : ObnoTor.VForm
    {
        #region Variables
        private MelnoBex.VGroupBox vGroupBoxDate;
        private MelnoBex.VLabel vLabelDebut;
        private MelnoBex.VCheckedListBox vCheckListBoxType;
        private MelnoBex.VGroupBox vGroupBoxList;
        private MelnoBex.Templates.VButtonTemplate vButtonFermer;
        private MelnoBex.Templates.VButtonTemplate vButtonSupp;
        private MelnoBex.VCheckBox vCheckBoxUntil;
        private MelnoBex.VLabel vLabelInclus2;
        private MelnoBex.VLabel vLabelInclus1;
        private ObnoTor.AvDate avDateFin;
        private ObnoTor.AvDate avDateDebut;
        private System.ComponentModel.IContainer components = null;     // Nécessaire au concepteur.
        private Browse.Browse _ToRefresh;
        #endregion
        #region Constructeur
        public Suppression(Browse.Browse ToRefresh)
        {
            InitializeComponent();

            _ToRefresh = ToRefresh;
            // The order of these five items is the index order used by the switch in
            // vSupprimer_Click: 0 inventories, 1 transfers, 2 receptions, 3 returns, 4 price
            // changes; inserting or reordering items needs the same change there.
            vCheckListBoxType.Items.Add(LoadPack.Translate("Saisie des inventaires"));
            vCheckListBoxType.Items.Add(LoadPack.Translate("Saisie des transferts"));
            vCheckListBoxType.Items.Add(LoadPack.Translate("Saisie des réceptions"));
            vCheckListBoxType.Items.Add(LoadPack.Translate("Saisie des retours/ajustements"));
            vCheckListBoxType.Items.Add(LoadPack.Translate("Saisie des changements de prix"));
        }
        #endregion

        #region Evenements

        private void vSupprimer_Click(object sender, EventArgs e)
        {
            string StrWhere;
            string StrDate = StringSQL.FormatSQLDate(avDateDebut.Date);

            // With the box checked the condition is BETWEEN start AND end, which in SQL includes
            // both bounds; otherwise only rows dated exactly on the start date match.
            if (vCheckBoxUntil.Checked)
            {
                string StrDateFin = StringSQL.FormatSQLDate(avDateFin.Date);
                StrWhere = string.Format("date BETWEEN '{0}' AND '{1}'", StrDate, StrDateFin);
            }
            else
            {
                StrWhere = string.Format("date = '{0}'", StrDate);
            }

            Replication.Instructions Instrs = new Replication.Instructions();

            // For example, checking items 0 and 3 yields two instructions, on entinvbar and
            // entmvtbar, both setting quarantaine to 1 under the same date condition.
            for (int i = 0; i < vCheckListBoxType.Items.Count; i++)
            {
                if (vCheckListBoxType.GetItemChecked(i))
                {
                    string StrTable = "";
                    switch (i)
                    {
                        case 0:     // Inventaire
                            StrTable = "entinvbar";
                            break;
                        case 1:     // Transfert
                            StrTable = "enttrabar";
                            break;
                        case 2:     // Réception
                            StrTable = "entrecbar";
                            break;
                        case 3:     // Retour
                            StrTable = "entmvtbar";
                            break;
                        case 4:     // Changement de prix
                            StrTable = "entprixbar";
                            break;
                        // Not reached with the five items added in the constructor; an item
                        // without a case would leave StrTable empty and still add an instruction.
                        default:
                            break;
                    }
                    Instrs.Add(new Replication.InstructionUpdateWithCondition(StrTable, new Replication.Field[] { new Replication.Field("quarantaine", 1) }, StrWhere, false));
                }
            }

            if (Instrs.Count > 0) // Si on a quelque chose à supprimer
            {
                // Envoi
                SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression multiple d'une saisie de codes barres"),
                    AfterDelete, Instrs);
            }
        }

        /// <summary>
        /// Any answer code other than OK throws UEG_Exception carrying the reply's error text, and
        /// the checkboxes are left as they were.
        /// </summary>
        private void AfterDelete(RepClient.RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new logger.UEG_Exception(16777221, new object[] { Message.StrErr }); // Erreur du réplicateur
            }
            // On décoche ce qui a été supprimé
            for (int i = 0; i < vCheckListBoxType.Items.Count; i++)
            {
                // With no type checked, Instrs stays empty, so a second click on Supprimer sends
                // nothing until a type is checked again.
                vCheckListBoxType.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Keeps the end picker usable only while range mode is on; the designer starts avDateFin
        /// disabled to match the unchecked box.
        /// </summary>
        private void vCheckBoxUntil_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckBoxUntil.Checked)
                avDateFin.Enabled = true;
            else
                avDateFin.Enabled = false;
        }

        private void vFermer_Click(object sender, EventArgs e)
        {
            // The refresh happens only through this handler; the Fermer button is also the form's
            // accept and cancel button, so Enter and Escape reach it too.
            _ToRefresh.GeneListe();
            this.Close();
        }
        #endregion

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.avDateFin = new ObnoTor.AvDate();
            this.avDateDebut = new ObnoTor.AvDate();
            this.vGroupBoxDate = new MelnoBex.VGroupBox();
            this.vLabelInclus2 = new MelnoBex.VLabel();
            this.vLabelInclus1 = new MelnoBex.VLabel();
            this.vCheckBoxUntil = new MelnoBex.VCheckBox();
            this.vLabelDebut = new MelnoBex.VLabel();
            this.vCheckListBoxType = new MelnoBex.VCheckedListBox();
            this.vGroupBoxList = new MelnoBex.VGroupBox();
            this.vButtonFermer = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonSupp = new MelnoBex.Templates.VButtonTemplate();
            this.vGroupBoxDate.SuspendLayout();
            this.vGroupBoxList.SuspendLayout();
            this.SuspendLayout();
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.DateMin = null;
            this.avDateFin.Enabled = false;
            this.avDateFin.Location = new System.Drawing.Point(88, 45);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(109, 21);
            this.avDateFin.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avDateFin, "Choisit la fin de période pour la suppression");
            // 
            // avDateDebut
            // 
            this.avDateDebut.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDebut.DateMin = null;
            this.avDateDebut.Location = new System.Drawing.Point(88, 19);
            this.avDateDebut.Name = "avDateDebut";
            this.avDateDebut.Size = new System.Drawing.Size(109, 21);
            this.avDateDebut.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avDateDebut, "Choisit le début de période pour la suppression");
            // 
            // vGroupBoxDate
            // 
            this.vGroupBoxDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxDate.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxDate.Controls.Add(this.vLabelInclus2);
            this.vGroupBoxDate.Controls.Add(this.vLabelInclus1);
            this.vGroupBoxDate.Controls.Add(this.vCheckBoxUntil);
            this.vGroupBoxDate.Controls.Add(this.vLabelDebut);
            this.vGroupBoxDate.Controls.Add(this.avDateDebut);
            this.vGroupBoxDate.Controls.Add(this.avDateFin);
            this.vGroupBoxDate.Location = new System.Drawing.Point(12, 12);
            this.vGroupBoxDate.Name = "vGroupBoxDate";
            this.vGroupBoxDate.Size = new System.Drawing.Size(293, 78);
            this.vGroupBoxDate.TabIndex = 0;
            this.vGroupBoxDate.TabStop = false;
            this.vGroupBoxDate.Text = "Période";
            this.vToolTip.SetToolTip(this.vGroupBoxDate, "");
            // 
            // vLabelInclus2
            // 
            this.vLabelInclus2.AutoSize = true;
            this.vLabelInclus2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInclus2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInclus2.Location = new System.Drawing.Point(203, 48);
            this.vLabelInclus2.Name = "vLabelInclus2";
            this.vLabelInclus2.Size = new System.Drawing.Size(40, 13);
            this.vLabelInclus2.TabIndex = 6;
            this.vLabelInclus2.Text = "(inclus)";
            this.vToolTip.SetToolTip(this.vLabelInclus2, "");
            // 
            // vLabelInclus1
            // 
            this.vLabelInclus1.AutoSize = true;
            this.vLabelInclus1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInclus1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInclus1.Location = new System.Drawing.Point(203, 22);
            this.vLabelInclus1.Name = "vLabelInclus1";
            this.vLabelInclus1.Size = new System.Drawing.Size(40, 13);
            this.vLabelInclus1.TabIndex = 5;
            this.vLabelInclus1.Text = "(inclus)";
            this.vToolTip.SetToolTip(this.vLabelInclus1, "");
            // 
            // vCheckBoxUntil
            // 
            this.vCheckBoxUntil.AutoSize = true;
            this.vCheckBoxUntil.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxUntil.ImageFromIconPack = null;
            this.vCheckBoxUntil.Location = new System.Drawing.Point(10, 47);
            this.vCheckBoxUntil.Name = "vCheckBoxUntil";
            this.vCheckBoxUntil.Size = new System.Drawing.Size(68, 17);
            this.vCheckBoxUntil.TabIndex = 4;
            this.vCheckBoxUntil.Text = "&Jusqu\'au";
            this.vToolTip.SetToolTip(this.vCheckBoxUntil, "");
            this.vCheckBoxUntil.UseVisualStyleBackColor = true;
            this.vCheckBoxUntil.CheckedChanged += new System.EventHandler(this.vCheckBoxUntil_CheckedChanged);
            // 
            // vLabelDebut
            // 
            this.vLabelDebut.AutoSize = true;
            this.vLabelDebut.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDebut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDebut.Location = new System.Drawing.Point(7, 22);
            this.vLabelDebut.Name = "vLabelDebut";
            this.vLabelDebut.Size = new System.Drawing.Size(64, 13);
            this.vLabelDebut.TabIndex = 2;
            this.vLabelDebut.Text = "A la &date du";
            this.vToolTip.SetToolTip(this.vLabelDebut, "");
            // 
            // vCheckListBoxType
            // 
            this.vCheckListBoxType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckListBoxType.CheckOnClick = true;
            this.vCheckListBoxType.FormattingEnabled = true;
            this.vCheckListBoxType.Location = new System.Drawing.Point(6, 26);
            this.vCheckListBoxType.Name = "vCheckListBoxType";
            this.vCheckListBoxType.Size = new System.Drawing.Size(282, 94);
            this.vCheckListBoxType.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vCheckListBoxType, "Choisit les saisies à supprimer");
            // 
            // vGroupBoxList
            // 
            this.vGroupBoxList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxList.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxList.Controls.Add(this.vCheckListBoxType);
            this.vGroupBoxList.Location = new System.Drawing.Point(12, 96);
            this.vGroupBoxList.Name = "vGroupBoxList";
            this.vGroupBoxList.Size = new System.Drawing.Size(294, 129);
            this.vGroupBoxList.TabIndex = 1;
            this.vGroupBoxList.TabStop = false;
            this.vGroupBoxList.Text = "Type de saisie à supprimer";
            this.vToolTip.SetToolTip(this.vGroupBoxList, "");
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonFermer.IconSize = 32;
            this.vButtonFermer.Image = null;
            this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonFermer.ImageFromIconPack = "Fermer";
            this.vButtonFermer.Location = new System.Drawing.Point(231, 231);
            this.vButtonFermer.MultiLineLabel = true;
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
            this.vButtonFermer.TabIndex = 3;
            this.vButtonFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vFermer_Click);
            // 
            // vButtonSupp
            // 
            this.vButtonSupp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSupp.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vButtonSupp.IconSize = 32;
            this.vButtonSupp.Image = null;
            this.vButtonSupp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSupp.ImageFromIconPack = "Supprimer";
            this.vButtonSupp.Location = new System.Drawing.Point(11, 231);
            this.vButtonSupp.MultiLineLabel = true;
            this.vButtonSupp.Name = "vButtonSupp";
            this.vButtonSupp.Size = new System.Drawing.Size(83, 23);
            this.vButtonSupp.TabIndex = 2;
            this.vButtonSupp.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonSupp, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonSupp.UseVisualStyleBackColor = true;
            this.vButtonSupp.Click += new System.EventHandler(this.vSupprimer_Click);
            // 
            // Suppression
            // 
            this.AcceptButton = this.vButtonFermer;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(314, 266);
            this.Controls.Add(this.vButtonSupp);
            this.Controls.Add(this.vButtonFermer);
            this.Controls.Add(this.vGroupBoxList);
            this.Controls.Add(this.vGroupBoxDate);
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "Suppression";
            this.Text = "Suppression générale";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBoxDate.ResumeLayout(false);
            this.vGroupBoxDate.PerformLayout();
            this.vGroupBoxList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Relâchement des ressources

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and is disposed only on an explicit
            // dispose, before the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
