/*
 * Lists scheduled CRON tasks from the crontab table, joined to the rep_replicateur and profil
 * tables, in a browse whose formatters turn raw SQL values into readable text. The constructor
 * saves the browse's base WHERE clause in _WhereSQL. RefreshFilter always rebuilds the filter from
 * that saved clause, adding a test that keeps only rows whose UserTask option bit is clear unless
 * the checkbox is checked. The Run button sends a LAUNCHCRON query for each selected task inside a
 * background Traitment. UserCronTab replaces _WhereSQL after the base constructor has already
 * filtered, so it must call RefreshFilter again.
 */
using System;
using System.Collections.Generic;
using Templates;
using Browse;
using PlugIns;
using MelnoBex;
using LienSGBDM;
using TemplateObjet.ParamsControl;
using RepGestionBase.Utilitaire.TacheCron;
using Listes;
using DesignProgress;
using static DalvaFen.ProcedureFormatage;
using TemplateObjet;
using System.Windows.Forms;

namespace CronDesigner
{
    public class CronTab : ManagingWindow
    {
        protected Browse.BrowseColumnHeader browseColumnHeader1;
        protected Browse.BrowseColumnHeader browseColumnHeader2;
        protected Browse.BrowseColumnHeader browseColumnHeader3;
        protected Browse.BrowseColumnHeader browseColumnHeader4;
        protected Browse.BrowseColumnHeader browseColumnHeader5;
        protected Browse.BrowseColumnHeader browseColumnHeader6;
        private Browse.BrowseColumnHeader browseColumnHeader7;
        protected internal MelnoBex.VCheckBox vCheckBoxShowAll;
        private MelnoBex.VButton vButtonRun;
        /// <summary>
        /// Base filter taken before any option test is appended; RefreshFilter restarts from it so
        /// repeated calls never stack extra " AND ..." clauses.
        /// </summary>
        protected string _WhereSQL = "";
        private System.ComponentModel.IContainer components = null;

        public CronTab()
            : base()
        {
            InitializeComponent();

            // Each formatter receives the values of its column's ChampSQL fields, in order; column
            // 2 reads "r.url, r.port", so data[0] is the url and data[1] the port.
            this.browseColumnHeader2.procStyle = new PTransform(this.FormatReplicateur);
            this.browseColumnHeader4.procStyle = new PTransform(this.FormatOperationType);
            this.browseColumnHeader4.procStyle = new PTransform(this.FormatOperationType);
            this.browseColumnHeader7.procStyle = new PTransform(this.FormatTimeParam);

            // Captured before RefreshFilter writes to SqlAddWhere, so the saved clause holds no
            // option test.
            this._WhereSQL = this.browse.SqlAddWhere;

            // Outside a central token the box is forced unchecked and hidden, so the UserTask test
            // always applies.
            if (SGBDM.Replicateur.CurrentToken.OriginalToken.Kind != IOLicence.TokenKind.Central)
            {
                this.vCheckBoxShowAll.Checked = false;
                this.vCheckBoxShowAll.Visible = false;
            }

            // Immediate is false, so the list is not generated during construction.
            this.RefreshFilter(false);
        }

        /// <summary>
        /// Preloads a new record with the plugin type and XML arguments, opens its window under
        /// Parent, then calls LoadData with an empty key.
        /// </summary>
        public static void CreateNewCronTask(ObnoTor.VForm Parent, PluginCronTache CronType, string XmlArgs)
        {
            CronTabRecord rec = new CronTabRecord();
            rec.SetPreRecordedParams(CronType, XmlArgs);
            rec.CreateRecordWindow(Parent);
            rec.LoadData("" , false);
        }

        private string FormatOperationType(IParamsValues UserParam, object[] RawData)
        {
            // RawData[0] holds ct.operation, matched as a plugin entry name; an unknown name shows
            // the translated "Inconnue".
            PluginCronTache plugin = PluginManager.DefaultManager.SearchCronTaskByEntryName(Convert.ToString(RawData[0]));
            return (plugin == null ? LoadResources.LoadPack.Translate("Inconnue") : plugin.Name);
        }

        private string FormatReplicateur(IParamsValues UserParam, object[] data)
        {
            // For example, url "srv" and port 8080 give "srv : 8080".
            return (data[0] + " : " + Convert.ToString(data[1]));
        }

        private string FormatTimeParam(IParamsValues UserParam, object[] data)
        {
            // The six fields arrive in ChampSQL order (minutes, heures, jom, mois, annee, jos) and
            // fill the placeholders as the params array.
            return (String.Format("{0} {1} {2} {3} {4} {5}", data));
        }

        //Rafraichir
        private void vCheckBoxShowAll_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshFilter(true);
        }

        /// <summary>
        /// With Immediate true the list is regenerated only while visible; otherwise the new clause
        /// takes effect on the next GeneListe.
        /// </summary>
        public void RefreshFilter(bool Immediate)
        {
            //on oublie le filtre
            if (this.vCheckBoxShowAll.Checked)
            {
                this.browse.SqlAddWhere = this._WhereSQL;
            }
            else
            {
                this.browse.SqlAddWhere = this._WhereSQL;
                // " AND " is added only after a non-empty base, so an empty base leaves just
                // "(ct.options & N) = 0".
                if (this.browse.SqlAddWhere != "")
                    this.browse.SqlAddWhere += " AND ";
                this.browse.SqlAddWhere += "(ct.options & " + Convert.ToString(Convert.ToInt32(CronTabOptions.UserTask)) + ") = 0";
            }

            if (Immediate && this.Visible)
                this.browse.GeneListe();
        }

        //Lancement
        private void vButtonRun_Click(object sender, EventArgs e)
        {
            if (this.browse.SelectValide())
            {
                // The ids are captured by the delegate below, which runs later in the Traitment.
                string[] selected = this.browse.GetSelectedNoInterne();
                if (selected.Length > 0)
                {
                    Traitment run = new Traitment();
                    run.Title = LoadResources.LoadPack.Translate("Lancement immédiat de la tâche");
                    run.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Lancement de la tâche..."), LoadResources.LoadPack.Translate("La tâche CRON est programmée pour une exécution immédiate et va bientôt démarrer..."), false));
                    run.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        Stats.ChangeToStep(1, 3);
                        Stats.CurrentNbMade++;
                        foreach (string crontabId in selected)
                        {
                            RepClient.RepMessage request = SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.TALDABEXPacket.BuildQuery("LAUNCHCRON", crontabId));
                            // The first non-OK answer throws, so the remaining ids are not sent
                            // and the error reaches TraitmentComplete.
                            if (request.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                throw new RepGestionBase.RepException(request);
                        }
                    };
                    run.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // The confirmation appears only when no error occurred; ExceptionHandled
                        // is left unchanged.
                        if (Error == null)
                            new ObnoTor.GeneralAlertWindow("", LoadResources.LoadPack.Translate("La tâche a bien été programmée sur le service et va débuter immédiatement !"), Parametre.CurrentUser.Params.Comportement.AlertDurationSec);
                    };
                    run.BeginExecute(this.FindForm());
                }
            }
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Run is enabled only while the browse holds a valid selection.
            if (this.browse.SelectValide())
                this.vButtonRun.Enabled = true;
            else
                this.vButtonRun.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 5, the next execution, is added first so it shows leftmost; TypeFormSaisie names
        /// CronTabRecord as the edit form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
            this.vCheckBoxShowAll = new MelnoBex.VCheckBox();
            this.vButtonRun = new MelnoBex.VButton();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(646, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Size = new System.Drawing.Size(702, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(638, 40);
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(635, 249);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(457, 249);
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
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(702, 177);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(694, 151);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader5,
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader6,
            this.browseColumnHeader7});
            this.browse.Rights = ((IOLicence.CSTRights)(206));
            this.browse.Size = new System.Drawing.Size(694, 151);
            this.browse.SqlAddColSelect = "''";
            this.browse.SqlAddTable = "crontab AS ct LEFT JOIN rep_replicateur AS r ON (r.no_rep_replicateur = ct.no_rep_replicateur) LEFT JOIN profil AS p ON (p.no_profil = ct.no_profil)";
            this.browse.SqlChampDeReference = "ct.no_crontab";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "CronDesigner.CronTabRecord, CronDesigner";
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "p.Utilisateur";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Propriétaire";
            this.browseColumnHeader1.Width = 120;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "r.url, r.port";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.FormatChamp = ((Listes.ColumnCasing)(13));
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Service d'exécution";
            this.browseColumnHeader2.Width = 120;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "ct.Libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Nom de la tâche";
            this.browseColumnHeader3.Width = 180;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "ct.operation";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.FormatChamp = ((Listes.ColumnCasing)(13));
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Tâche";
            this.browseColumnHeader4.Width = 60;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.ChampSQL = "UPPER(ct.nextexecution)";
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader5.FormatChamp = ((Listes.ColumnCasing)(7));
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ImageIndex = 1;
            this.browseColumnHeader5.ListView = this.browse;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Text = "Prochaine exécution";
            this.browseColumnHeader5.Width = 90;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.ChampSQL = "UPPER(ct.lastexecution)";
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader6.FormatChamp = ((Listes.ColumnCasing)(7));
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browse;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Text = "Dernière exécution";
            this.browseColumnHeader6.Width = 90;
            // 
            // browseColumnHeader7
            // 
            this.browseColumnHeader7.ChampSQL = "ct.minutes, ct.heures, ct.jom, ct.mois, ct.annee, ct.jos";
            this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader7.FormatChamp = ((Listes.ColumnCasing)(13));
            this.browseColumnHeader7.IconPackImg = null;
            this.browseColumnHeader7.ListView = this.browse;
            this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.Text = "Paramétrage d'exécution";
            this.browseColumnHeader7.Width = 200;
            // 
            // vCheckBoxShowAll
            // 
            this.vCheckBoxShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxShowAll.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxShowAll.ImageFromIconPack = null;
            this.vCheckBoxShowAll.Location = new System.Drawing.Point(257, 253);
            this.vCheckBoxShowAll.Name = "vCheckBoxShowAll";
            this.vCheckBoxShowAll.Size = new System.Drawing.Size(194, 17);
            this.vCheckBoxShowAll.TabIndex = 3;
            this.vCheckBoxShowAll.Text = "Montrer les tâches systèmes";
            this.vToolTip.SetToolTip(this.vCheckBoxShowAll, "");
            this.vCheckBoxShowAll.UseVisualStyleBackColor = true;
            this.vCheckBoxShowAll.CheckedChanged += new System.EventHandler(this.vCheckBoxShowAll_CheckedChanged);
            // 
            // vButtonRun
            // 
            this.vButtonRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonRun.IconSize = 32;
            this.vButtonRun.ImageFromIconPack = null;
            this.vButtonRun.Location = new System.Drawing.Point(554, 249);
            this.vButtonRun.MultiLineLabel = true;
            this.vButtonRun.Name = "vButtonRun";
            this.vButtonRun.Size = new System.Drawing.Size(75, 23);
            this.vButtonRun.TabIndex = 6010;
            this.vButtonRun.Text = "Démarrer";
            this.vToolTip.SetToolTip(this.vButtonRun, "Démarrer la tâche automatisée maintenant");
            this.vButtonRun.UseVisualStyleBackColor = true;
            this.vButtonRun.Click += new System.EventHandler(this.vButtonRun_Click);
            // 
            // CronTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(718, 286);
            this.Controls.Add(this.vButtonRun);
            this.Controls.Add(this.vCheckBoxShowAll);
            this.MinimumSize = new System.Drawing.Size(700, 320);
            this.Name = "CronTab";
            this.Rights = ((IOLicence.CSTRights)(206));
            this.Text = "CronTab";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vCheckBoxShowAll, 0);
            this.Controls.SetChildIndex(this.vButtonRun, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }


    /// <summary>
    /// Only retitles the window; the base filter and checkbox behave as in CronTab.
    /// </summary>
    public class GeneralCronTab : CronTab
    {

        public GeneralCronTab()
            : base()
        {
            this.Text = LoadResources.LoadPack.Translate("Tâches automatisées du système");
            this.vLabelTxt.Text = LoadResources.LoadPack.Translate("Ci-dessous sont listées l'intégralité des tâches automatisées devant être déclenchées sur le système.");
        }
    }

    public class UserCronTab : CronTab
    {
        public UserCronTab()
            : base()
        {
            this.Text = LoadResources.LoadPack.Translate("Mes tâches automatisées");
            this.vLabelTxt.Text = LoadResources.LoadPack.Translate("Cette fenêtre récapitule vos tâches automatisées, tâches que le service concerné démarrera automatiquement.");

            // Restricts rows to the current user's profile; single quotes are doubled so the value
            // stays inside the SQL literal.
            this._WhereSQL = "ct.no_profil = '" + ("" + LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil).Replace("'", "''") + "'";
            // A zero width hides the owner column, which would show the same user on every row.
            this.browseColumnHeader1.Width = 0;
            this.vCheckBoxShowAll.Visible = false;
            this.vCheckBoxShowAll.Checked = false;
            this.RefreshFilter(false);
        }
    }
}
