/*
 * Tab page that lists profile groups from table groupe_profils with rights '*' and keeps a
 * business plugin's set of groups in step with the user's ticks. When the plugin finishes loading,
 * the list is rebuilt. After each build, rows whose key the plugin reports as already composed are
 * ticked, and the check-change handler is attached only after that loop. Each later tick change
 * clears the plugin and re-adds every ticked key. The plugin reaches the host through
 * PluginMetiers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using Listes;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using static DalvaFen.ProcedureFormatage;
using ObnoTor.FormFlottante;
using static RepMetier.CMetier;
using norteRo.Metier.BaseSetup;
using norroZo;

namespace BaseSetup.Profils
{
    public class VTabPageListesDiffusion : ObnoTor.FormFlottante.TabForm, IPluginMetier
    {
        #region "Constructeurs"
        private Browse.BrowseColumnHeader browseColumnHeaderGroupName;
        PMGroupProfil _MetierListes = new PMGroupProfilGroupeDeDiffusion();
        private System.ComponentModel.IContainer components = null;

        #region Constructeur

        /// <summary>Initializes a new instance of the <see cref="VTabPageListesDiffusion" /> class.</summary>
        public VTabPageListesDiffusion()
        {
            InitializeComponent();

            // Group names are not shown raw: each cell is passed through FormatListeSysteme to
            // show the enum description.
            browseColumnHeaderGroupName.FormatChamp = Listes.ColumnCasing.ProcString;
            browseColumnHeaderGroupName.procStyle = new PTransform(FormatListeSysteme);
            browseListes.ApresConstructionListe += new EventBrowse(browseGroups_ApresConstructionListe);

            // The load hook is only wired at run time, so the designer never triggers a list
            // build.
            if (Parametre.Params.DesignMode == false)
                _MetierListes.EvApresLoad += new EventHandler<RepMetier.CMetier.ContexteMetierForLoadEventArgs>(_MetierListes_EvApresLoad);
        }

        #endregion
        #region methodes

        /// <summary>formate le nom d'une liste de diffusion système</summary>
        /// <param name="UserParam">Les paramètres utilisateur</param>
        /// <param name="data">Les données de la ligne, le nom de la liste en premier</param>
        /// <returns>La description de la liste de diffusion</returns>
        public static string FormatListeSysteme(IParamsValues UserParam, object[] data)
        {
            // The first row value is parsed, ignoring case, as a TypeInfoSyst member name.
            // Enum.Parse throws if the name is not a member, so every groupname shown must match
            // one.
            return EnumDescription.ReturnDescription(Enum.Parse(typeof (norroZo.IMail.TypeInfoSyst), ((string) data[0]), true));
        }

        void browseGroups_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            long noArg;
            foreach (BListViewItem item in browseListes.Items)
            {
                // The list hands its key as text, as its other readers take it.
                noArg = Convert.ToInt64(browseListes.GetChampDeReference(item));
                // Rows whose group already has a profile composition in the plugin start out
                // ticked.
                if (_MetierListes.GetGroupeProfilsCompositionExist(noArg) )
                    browseListes.AddMultiCheck(item);
            }

            // Hooked only here, after the pre-ticking loop.
            browseListes.EvMultiSelectCheckChange += new EventHandler(browseListes_EvMultiSelectCheckChange);
        }

        void _MetierListes_EvApresLoad(object sender, ContexteMetierForLoadEventArgs e)
        {
            browseListes.GeneListe();
        }

        void browseListes_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            string item;
            string[] selectedNoInterne = browseListes.GetSelectedNoInterne(true);

            // The plugin is emptied before the loop, so it ends up holding exactly the ticked
            // keys. If nothing is ticked, it stays empty.
            _MetierListes.Clear();
            for (int i = 0; i < selectedNoInterne.Length; i++)
            {
                item = selectedNoInterne[i];
                // Keys come back as strings, and long.Parse throws if one is not numeric.
                _MetierListes.AddGroupeProfils(long.Parse(item));
            }
        }
        #endregion
        #region IPluginMetier Membres

        //Remplit la liste des plugins utilisés sur la fiche
        public List<PluginMetier> PluginMetiers
        {
            get
            {
                // A new single-element list is built on each read, holding the same plugin
                // instance.
                return new List<PluginMetier>(new PluginMetier[] { _MetierListes });
            }
        }

        #endregion

        #region Code généré par le Concepteur Windows Form

        #region Dispose

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region InitializeComponent

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.browseListes = new Browse.Browse();
            this.browseColumnHeaderGroupName = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browseListes
            // 
            this.browseListes.ActiveLecture = false;
            this.browseListes.AllowDrop = true;
            this.browseListes.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseListes.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseListes.BCreer = null;
            this.browseListes.BLien = null;
            this.browseListes.BModifier = null;
            this.browseListes.BSelect = null;
            this.browseListes.BSupprimer = null;
            Listes.ORecherche orecherche2 = new Listes.ORecherche();
            orecherche2.ColonneRecherche = this.browseColumnHeaderGroupName;
            orecherche2.OrdreCroissant = true;
            this.browseListes.ColonnesRecherche.Add(orecherche2);
            this.browseListes.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseListes.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseListes.ColorGrille = System.Drawing.Color.LightGray;
            this.browseListes.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseListes.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseListes.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseListes.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseListes.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderGroupName});
            this.browseListes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseListes.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseListes.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseListes.LinkedTabForms = null;
            this.browseListes.Location = new System.Drawing.Point(0, 0);
            this.browseListes.Metro = false;
            this.browseListes.MultiSelect = true;
            this.browseListes.Name = "browseListes";
            this.browseListes.SelectNiveauTree = 0;
            this.browseListes.Size = new System.Drawing.Size(294, 191);
            this.browseListes.SqlAddTable = "groupe_profils";
            this.browseListes.SqlAddWhere = "rights = \'*\'";
            this.browseListes.SqlAddWhereAvancer = "";
            this.browseListes.SqlChampDeReference = "no_groupe_profils";
            this.browseListes.SqlHavingFiltre = "";
            this.browseListes.SQLLien = "";
            this.browseListes.SupportLocalization = false;
            this.browseListes.TabIndex = 0;
            this.browseListes.TailleHeader = 20;
            this.browseListes.Tailleligne = 18;
            this.browseListes.TailleSupHeader = 20;
            this.browseListes.Text = "Listes de diffusion système";
            this.vToolTip.SetToolTip(this.browseListes, "");
            this.browseListes.TreeColumn = null;
            this.browseListes.TypeFormSaisie = "";
            // 
            // browseColumnHeaderGroupName
            // 
            this.browseColumnHeaderGroupName.ChampSQL = "groupname";
            this.browseColumnHeaderGroupName.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderGroupName.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderGroupName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderGroupName.IconPackImg = null;
            this.browseColumnHeaderGroupName.ListView = this.browseListes;
            this.browseColumnHeaderGroupName.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderGroupName.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderGroupName.Text = "Groupe";
            this.browseColumnHeaderGroupName.Width = 289;
            // 
            // VTabPageListesDiffusion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.browseListes);
            this.Name = "VTabPageListesDiffusion";
            this.Titre = "Listes de diffusion système";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion InitializeComponent

        #endregion

        #region browseListes
        /// <summary>
        /// Assigned in InitializeComponent, which the constructor runs before touching this field.
        /// </summary>
        private Browse.Browse browseListes = null;
        #endregion

        #endregion
    }
}
