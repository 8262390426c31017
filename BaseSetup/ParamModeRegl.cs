/*
 * A payment-mode list window built on ManagingWindow. InitializeComponent points the inherited
 * browse at reglement left-joined to monnaies, defines four columns and wires the browse events.
 * The constructor then installs TransformeGT, which ticks each loaded row's checkbox from
 * remiseaveugle. Modify and delete are refused when bit 1024 of GetCustomData(0) is set. Toggling
 * checkboxes sends the changed rows, split into checked and unchecked reference ids, to
 * MetierReglement in a background Traitment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using DesignProgress;
using IOLicence;
using Listes;
using LienSGBDM;
using logger;
using norteRo.Metier.BaseSetup;
using Templates;
using TemplateObjet;

namespace BaseSetup
{
    public class ParamModeRegl : ManagingWindow
    {
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader2;
        private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader browseColumnHeader4;
        private System.ComponentModel.IContainer components = null;

        #region Constructeurs

        public ParamModeRegl()
        {
            InitializeComponent();
            this.browseColumnHeader2.ForceFormat(FormatHeaderType.LibelleReglement, "r");
            this.browseColumnHeader3.ForceFormat(FormatHeaderType.LibelleCourtReglement, "r");
            this.browse.procGT = this.TransformeGT;
        }

        #endregion
        #region Accueil

        /// <summary>
        /// Writes to the last item in items, so it relies on running right after the row read from
        /// Reader was appended; data[1] is the Règlement column, the only one with CheckBox
        /// enabled.
        /// </summary>
        void TransformeGT(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            if (Reader.GetBoolean(Reader.GetOrdinal("remiseaveugle")))
                items[items.Count - 1].data[1].Check = CheckState.Checked;
            else
                items[items.Count - 1].data[1].Check = CheckState.Unchecked;
        }

        private void browse_EventModification(object sender, BrowseEventDataArgs e)
        {
            // For example, 1025 & 1024 = 1024 throws and blocks the edit, while 1023 & 1024 = 0
            // lets it proceed.
            if ((Convert.ToInt32(this.browse.GetCustomData(0)) & 1024) != 0)
                throw new UEG_Exception(16777256);
        }

        void browse_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            if ((Convert.ToInt32(this.browse.GetCustomData(0)) & 1024) != 0)
                throw new UEG_Exception(16777256);
        }

        private void browse_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // Each changed row goes into exactly one list, so one call both sets and clears the
            // flag.
            List<string> no_Checks = new List<string>();
            List<string> no_NoChecks = new List<string>();
            foreach (BListViewItem item in e.Items)
            {
                if (item.data[1].Check == CheckState.Checked)
                    no_Checks.Add(browse.GetChampDeReference(item).ToString());
                else
                    no_NoChecks.Add(browse.GetChampDeReference(item).ToString());
            }
            Traitment traitement = new Traitment();
            // The delegate captures both lists and runs when the Traitment executes, not inside
            // this handler.
            traitement.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                MetierReglement.SetCheckRemiseAveugle(new ContexteFrontEnd(Source), no_Checks, no_NoChecks);
            };
            traitement.BeginExecute(this.FindForm(), /* Parametres de la procédure */ new object[0]);
            
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SqlAddColSelect adds remiseaveugle to the query so TransformeGT can read it by name.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseColumnHeader1 = new BrowseColumnHeader();
            this.browseColumnHeader2 = new BrowseColumnHeader();
            this.browseColumnHeader3 = new BrowseColumnHeader();
            this.browseColumnHeader4 = new BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(376, 40);
            this.vLabelTxt.Text = "Les modes de réglement permettent à vos clients de régler leurs achats de diverses manières.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramModReg";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4});
            this.browse.SqlAddColSelect = "r.flag,r.remiseaveugle";
            this.browse.SqlAddTable = "reglement AS r LEFT JOIN monnaies AS m ON (r.no_monnaies = m.no_monnaies)";
            this.browse.SqlChampDeReference = "r.no_reglement";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "BaseSetup.ParamModeReglModif, BaseSetup";
            this.browse.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.browse_EvCheckBoxChange);
            this.browse.EventModification += new EventData(this.browse_EventModification);
            this.browse.EventSuppression += new EventData(this.browse_EventSuppression);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "r.type_reg";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader1.FormatChamp = ColumnCasing.Lower;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Type";
            this.browseColumnHeader1.Width = 55;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "r.libelle";
            this.browseColumnHeader2.CheckBox = true;
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.InfoToolTip = "Le montants de tous les modes de règlement cochès seront demandé lors de la remise ne banque en aveugle";
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Règlement";
            this.browseColumnHeader2.Width = 150;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "r.libellecourt";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Libellé court";
            this.browseColumnHeader3.Width = 90;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "m.nom";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.FormatChamp = ColumnCasing.Upper;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Monnaie";
            this.browseColumnHeader4.Width = 75;
            // 
            // ParamModeRegl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les modes de réglement permettent à vos clients de régler leurs achats de diverses manières.";
            this.Name = "ParamModeRegl";
            this.Picture = "paramModReg";
            this.Rights = CSTRights.Params_WriteReglement;
            this.Text = "Fenêtre des modes de réglement";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
