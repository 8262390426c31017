/*
 * Shows the rights groups as a multi-select list and keeps a profile's group membership in the one
 * plugin this tab exposes. After the plugin loads, the list is rebuilt. After each build, the
 * groups the plugin already holds are ticked while the change handler is detached. Each later tick
 * change clears the plugin and adds back every ticked group. The list reads groupe_profils rows
 * whose rights are not '*'.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor.FormFlottante;
using Listes;
using TemplateObjet;
using BaseSetup;
using Parametre;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup.Profils
{
    /// <summary>
    /// Tab that ticks the rights groups a profile belongs to.
    /// </summary>
    public class VTabPageGroupes : TabForm, IPluginMetier
    {
        /// <summary>
        /// The only business plugin this tab exposes.
        /// </summary>
        private PMGroupProfil _MetierGroupes = new PMGroupProfilGroupeDeDroit();

        /// <summary>
        /// A new list is built on each read, holding only _MetierGroupes.
        /// </summary>
        public System.Collections.Generic.List<PluginMetier> PluginMetiers
        {
            get
            {
                return new System.Collections.Generic.List<PluginMetier>(new PluginMetier[]
                {
                    _MetierGroupes,
                });
            }
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public VTabPageGroupes()
        {
            InitializeComponent();

            // Loading is hooked only at run time, never in the designer.
            if (!Params.DesignMode)
                _MetierGroupes.EvApresLoad += new EventHandler<CMetier.ContexteMetierForLoadEventArgs>(_MetierGroupes_EvApresLoad);

            // Unlike the load handler, this build handler is hooked in both design mode and run
            // mode.
            browseGroups.ApresConstructionListe += new Listes.EventBrowse(browseGroups_ApresConstructionListe);
        }

        void browseGroups_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // Detaching before attaching again at the end keeps repeated builds from subscribing
            // the handler more than once.
            browseGroups.EvMultiSelectCheckChange -= new EventHandler(browseGroups_EvMultiSelectCheckChange);
            foreach (BListViewItem lItem in browseGroups.Items)
            {
                // The list hands its key as text, as its other readers take it.
                long lref = Convert.ToInt64(browseGroups.GetChampDeReference(lItem));
                // An item is ticked only when the plugin already holds that group number.
                if (_MetierGroupes.GetGroupeProfilsCompositionExist(lref))
                {
                    browseGroups.AddMultiCheck(lItem);
                }
            }
            // The change handler is attached only after the stored memberships have been ticked.
            browseGroups.EvMultiSelectCheckChange += new EventHandler(browseGroups_EvMultiSelectCheckChange);

        }

        void _MetierGroupes_EvApresLoad(object sender, CMetier.ContexteMetierForLoadEventArgs e)
        {
            // Rebuilding the list after a load re-applies the ticks from the loaded data.
            browseGroups.GeneListe();
        }


        void browseGroups_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            // Membership is rebuilt from the full ticked set, so unticking removes a group. With
            // nothing ticked, the membership ends up empty.
            _MetierGroupes.Clear();
            // The selected numbers come back as strings, which is why each one is parsed below.
            string[] lNoselect = browseGroups.GetSelectedNoInterne(true);
            foreach (string lref in lNoselect)
            {
                // Int64.Parse throws if a selected number is not numeric.
                _MetierGroupes.AddGroupeProfils(Int64.Parse(lref));
            }
        }

      

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.browseGroups = new Browse.Browse();
            this.browseColumnHeaderGroupName = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browseGroups
            // 
            this.browseGroups.ActiveLecture = false;
            this.browseGroups.AllowDrop = true;
            this.browseGroups.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseGroups.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseGroups.BCreer = null;
            this.browseGroups.BLien = null;
            this.browseGroups.BModifier = null;
            this.browseGroups.BSelect = null;
            this.browseGroups.BSupprimer = null;
            this.browseGroups.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseGroups.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseGroups.ColorGrille = System.Drawing.Color.LightGray;
            this.browseGroups.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseGroups.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseGroups.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseGroups.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseGroups.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderGroupName});
            this.browseGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseGroups.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseGroups.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseGroups.LinkedTabForms = null;
            this.browseGroups.Location = new System.Drawing.Point(0, 0);
            this.browseGroups.MultiSelect = true;
            this.browseGroups.Name = "browseGroups";
            this.browseGroups.SelectNiveauTree = 0;
            this.browseGroups.Size = new System.Drawing.Size(792, 473);
            this.browseGroups.SqlAddTable = "groupe_profils";
            this.browseGroups.SqlAddWhere = "rights != '*'";
            this.browseGroups.SqlAddWhereAvancer = "";
            this.browseGroups.SqlChampDeReference = "no_groupe_profils";
            this.browseGroups.SqlHavingFiltre = "";
            this.browseGroups.SQLLien = "";
            this.browseGroups.SupportLocalization = false;
            this.browseGroups.TabIndex = 0;
            this.browseGroups.TailleHeader = 20;
            this.browseGroups.Tailleligne = 18;
            this.browseGroups.TailleSupHeader = 20;
            this.browseGroups.Text = "Groupes";
            this.browseGroups.TreeColumn = null;
            this.browseGroups.TypeFormSaisie = "";
            // 
            // browseColumnHeaderGroupName
            // 
            this.browseColumnHeaderGroupName.ChampSQL = "groupname";
            this.browseColumnHeaderGroupName.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderGroupName.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderGroupName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderGroupName.IconPackImg = null;
            this.browseColumnHeaderGroupName.ListView = this.browseGroups;
            this.browseColumnHeaderGroupName.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderGroupName.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderGroupName.Text = "Groupe";
            this.browseColumnHeaderGroupName.Width = 250;
            // 
            // VTabPageGroupes
            // 
            this.Controls.Add(this.browseGroups);
            this.Location = new System.Drawing.Point(4, 23);
            this.Name = "vTabPageGroups";
            this.Size = new System.Drawing.Size(792, 473);
            this.TabIndex = 4;
            this.Text = "Groupes";
            this.Titre = "Groupes";
            this.Controls.Add(this.browseGroups);
            this.ResumeLayout(false);

        }

        #endregion

        private Browse.Browse browseGroups;
        private Browse.BrowseColumnHeader browseColumnHeaderGroupName;


    }
}
