/*
 * Edits one row of the crontab table as a scheduled task that a replication service runs, with its
 * plug-in, name, owner, options and trigger times. Six check-box lists (minutes, hours, days of
 * month, weekdays, months, years), or a single date and time, are turned into cron-style field
 * strings on the shared _Tache object, and each change recomputes the next-run label. Loading goes
 * through ReceiptSQLData, which fills _Tache from the selected columns and then pushes it into the
 * controls. Saving goes PrepareData, then CheckData, then InstructionAdd or InstructionUpdate, all
 * built from _Tache. The plug-in's own configuration control lives on a second tab that appears
 * only when the plug-in declares one, and is created when that tab is selected.
 */
namespace CronDesigner
{
    using AvControl;
    using ObnoTor;
    using AvTextBox;
    using DesignProgress;
    using IOLicence;
    using Listes;
    using LienSGBDM;
    using static LienSGBDM.SGBDM;
    using LienSGBDM.UIs;
    using logger;
    using LoadResources;
    using NetworkLayer.Comm;
    using Parametre;
    using PlugIns;
    using RepClient;
    using RepGestionBase;
    using RepGestionBase.Replication;
    using RepGestionBase.Utilitaire.TacheCron;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using TemplateObjet;
    using TemplateObjet.Interfaces;
    using TemplateRecord;
    using MelnoBex;

    public class CronTabRecord : TemplateRecord.RecordSQLObject
    {
        /// <summary>
        /// Set once the user types in the name box, so picking another plug-in no longer overwrites
        /// the name with the plug-in's name.
        /// </summary>
        private bool _HaveNameModify = false;
        /// <summary>
        /// Raised while the code itself writes the name box, so vTextBox1_TextChanged does not
        /// mistake that write for user input.
        /// </summary>
        private bool _AutoTextModify = false;
        /// <summary>
        /// Holds the record being edited: schedule fields, flags, plug-in entry name, configuration
        /// string and references. ReceiptSQLData replaces it with a fresh instance on each load.
        /// </summary>
        private CronTache _Tache = new CronTache();
        private IContainer components;
        private AvControl.Categoriseur bListTasks;
        private Listes.BListView bListViewMin;
        private Listes.BListView bListViewMois;
        private Listes.BListView bListViewHeures;
        private Listes.BListView bListViewAnnees;
        private Listes.BListView bListViewJdS;
        private Listes.BListView bListViewJour;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private Listes.BColumnHeader bColumnHeader4;
        private Listes.BColumnHeader bColumnHeader5;
        private Listes.BColumnHeader bColumnHeader6;
        private Listes.BColumnHeader bColumnHeader7;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.VGroupBox vGroupBox3;
        private MelnoBex.VLabel vLabelNE;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VLabel vLabel5;
        private System.Windows.Forms.Timer timer1;
        private LienSGBDM.UIs.SchemaTextBox vTextBox1;
        private ObnoTor.AvDate avDate1;
        private MelnoBex.VRadioButton vRadioRegulier;
        private MelnoBex.VRadioButton vRadioUnique;
        private MelnoBex.VDateTimePicker vCronDateTimePicker;
        private MelnoBex.VCheckBox vCheckBoxKill;
        private MelnoBex.VCheckBox vCheckBoxOSDAll;
        private MelnoBex.VCheckBox vCheckBoxOSDProfil;
        private MelnoBex.VCheckBox vCheckBoxSOE;
        private MelnoBex.VCheckBox vCheckBoxSTP;
        private MelnoBex.VCheckBox vCheckBoxWEB;
        private AvTextBox.AvRechFile vEditReplicateur;
        private AvTextBox.AvRechFile vEditUtilisateur;
        private MelnoBex.VTabPage vPageParams;
        private MelnoBex.VTabPage vPageTacheConf;
        private MelnoBex.VTabControl vTabControlMain;

        /// <summary>
        /// Fills the schedule lists with defaults: minutes 0 to 55 in steps of 5 (12 rows) and
        /// hours 0 to 23, each with only 0 checked. Days 1 to 31, the current year and the next
        /// ten, all weekdays and all months start checked. Read through GetChoice, these give
        /// minute "0", hour "0" and "*" for the other fields.
        /// </summary>
        public CronTabRecord()
        {
            this.InitializeComponent();
            // Only plug-ins accepted by the current licence are offered; see FillList.
            this.FillList(this.bListTasks);
            for (int i = 0; i < 60; i += 5)
            {
                BListViewItem item = new BListViewItem(new BListViewModule(i.ToString()));
                if (i == 0)
                {
                    item.data[0].Check = CheckState.Checked;
                }
                else
                {
                    item.data[0].Check = CheckState.Unchecked;
                }
                this.bListViewMin.Items.Add(item);
            }
            for (int i = 0; i < 0x18; i++)
            {
                BListViewItem item = new BListViewItem(new BListViewModule(i.ToString()));
                if (i == 0)
                {
                    item.data[0].Check = CheckState.Checked;
                }
                else
                {
                    item.data[0].Check = CheckState.Unchecked;
                }
                this.bListViewHeures.Items.Add(item);
            }
            for (int i = 1; i <= 0x1f; i++)
            {
                BListViewItem item = new BListViewItem(new BListViewModule(i.ToString()));
                item.data[0].Check = CheckState.Checked;
                this.bListViewJour.Items.Add(item);
            }
            for (int i = DateTime.Now.Year; i < (DateTime.Now.Year + 11); i++)
            {
                BListViewItem item = new BListViewItem(new BListViewModule(i.ToString()));
                item.data[0].Check = CheckState.Checked;
                this.bListViewAnnees.Items.Add(item);
            }
            // Weekday rows carry a second column with the numeric value GetChoice and SyncTab
            // read, so Monday is 1 and Sunday is 0, whatever the translated label says.
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("lundi")), new BListViewModule(1) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("mardi")), new BListViewModule(2) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("mercredi")), new BListViewModule(3) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("jeudi")), new BListViewModule(4) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("vendredi")), new BListViewModule(5) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("samedi")), new BListViewModule(6) }));
            this.bListViewJdS.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("dimanche")), new BListViewModule(0) }));
            // Months carry their number 1 to 12 in the second column for the same reason.
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("janvier")), new BListViewModule(1) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("février")), new BListViewModule(2) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("mars")), new BListViewModule(3) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("avril")), new BListViewModule(4) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("mai")), new BListViewModule(5) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("juin")), new BListViewModule(6) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("juillet")), new BListViewModule(7) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("août")), new BListViewModule(8) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("septembre")), new BListViewModule(9) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("octobre")), new BListViewModule(10) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("novembre")), new BListViewModule(11) }));
            this.bListViewMois.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(LoadPack.Translate("décembre")), new BListViewModule(12) }));
            for (int i = 0; i < this.bListViewMois.Items.Count; i++)
            {
                this.bListViewMois.Items[i].data[0].Check = CheckState.Checked;
            }
            for (int i = 0; i < this.bListViewJdS.Items.Count; i++)
            {
                this.bListViewJdS.Items[i].data[0].Check = CheckState.Checked;
            }
            this.ComputeNextTime();
            // A new task defaults to the current service and the current user's profile as owner.
            this.vEditReplicateur.Choix = Replicateur.CurrentService.NoReplicateur;
            this.vEditUtilisateur.Choix = Replicateur.CurrentUser.No_Profil;
            this.DisableCheck();
            this.vRadioRegulier.Checked = true;
            // Only a Central profile token may choose another owner; for every other profile the
            // owner box is locked to the current user.
            if (Replicateur.CurrentUser.ProfilToken != TokenKind.Central)
            {
                this.vEditUtilisateur.Enabled = false;
            }
        }

        /// <summary>
        /// Editing the one-time date rebuilds the schedule from the date and time controls.
        /// Validated does the same so a value committed on leaving the box is also caught.
        /// </summary>
        private void avDate1_DataChanged(object sender, EventArgs e)
        {
            this.UpdateOneTime();
        }

        private void avDate1_Validated(object sender, EventArgs e)
        {
            this.UpdateOneTime();
        }

        /// <summary>
        /// On a selection, stores the plug-in identifier and, unless the user has typed a name,
        /// copies the plug-in's name into the name box. The try/finally ensures _AutoTextModify is
        /// reset even if writing the text throws. On no selection, the options tab is removed and
        /// the name box is cleared, whether or not the user typed it.
        /// </summary>
        private void bListTasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            ICategorizableItem selectedItem = this.bListTasks.SelectedItem;
            if (selectedItem != null)
            {
                PluginCronTache tache = (PluginCronTache) selectedItem;
                this._Tache.PluginEntryName = tache.GetUniqueIdentifier();
                if (!this._HaveNameModify)
                {
                    try
                    {
                        this._AutoTextModify = true;
                        this.vTextBox1.Text = tache.Name;
                    }
                    finally
                    {
                        this._AutoTextModify = false;
                    }
                }
                this.UpdateTabState();
            }
            else
            {
                try
                {
                    this.vTabControlMain.TabPages.Remove(this.vPageTacheConf);
                    this._AutoTextModify = true;
                    this.vTextBox1.Text = "";
                }
                finally
                {
                    this._AutoTextModify = false;
                }
            }
        }

        /// <summary>
        /// Shared by all six schedule lists, which InitializeComponent wires to this one handler;
        /// any tick rebuilds every field from the lists.
        /// </summary>
        private void bListViewMin_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            this.UpdateWithList();
        }

        /// <summary>
        /// Ands the base validation with this form's rules: non-empty name, existing service and
        /// owner, a selected plug-in. CheckData reads _Tache.Libelle, which only PrepareData sets,
        /// so PrepareData has to run first, as SaveAndTest does.
        /// </summary>
        protected override bool CheckData()
        {
            bool flag = base.CheckData();
            if (this._Tache.Libelle.Length < 1)
            {
                flag = false;
                new VCtrlHotSpot(this.vTextBox1, 0x9000001);
            }
            if (!this.vEditReplicateur.CheckMustExist(true))
            {
                flag = false;
            }
            if (!this.vEditUtilisateur.CheckMustExist(true))
            {
                flag = false;
            }
            // If the plug-in's configuration control is loaded, its current state is saved into
            // _Tache. An empty string from SaveToString ends validation at once with false,
            // skipping the checks below and the schedule refresh.
            if (this.vPageTacheConf.Controls.Count > 0)
            {
                this._Tache.Config = ((ICronConfControl) this.vPageTacheConf.Controls[0]).SaveToString();
                if (this._Tache.Config == "")
                {
                    return false;
                }
            }
            if (this.bListTasks.SelectedItem == null)
            {
                flag = false;
                new VCtrlHotSpot(this.bListTasks, 0x9000001);
            }
            // The schedule fields are rebuilt from whichever mode is active, so the saved
            // instruction matches what the controls show.
            if (this.vRadioUnique.Checked)
            {
                this.UpdateOneTime();
            }
            else
            {
                this.UpdateWithList();
            }
            return flag;
        }

        private void CronTabRecord_ContainerShown(object sender, EventArgs e)
        {
            this.vTextBox1.Focus();
        }

        /// <summary>
        /// Runs after the record is written during SaveAndTest: keeps the window open, leaves
        /// creation mode and takes the row reference as the task number. The handler then detaches
        /// itself, so only this one write launches the test, and starts a progress job that asks
        /// the service to run the task now.
        /// </summary>
        private void CronTabRecord_DataWrited(RecordObjectControl Source, RecordObjectControl.DataWritedEventArgs Args)
        {
            Args.CloseWindow = false;
            Args.KeepInCreation = false;
            this._Tache.NoTache = this._Reference.ToString();
            base.DataWrited -= new RecordObjectControl.DataWritedEventHandler(this.CronTabRecord_DataWrited);
            DesignProgress.Traitment source = new DesignProgress.Traitment();
            source.Title = LoadPack.Translate("Test de la tâche");
            source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lancement de la tâche..."), LoadPack.Translate("La tâche CRON est programmée pour une exécution immédiate et va bientôt démarrer..."), false));
            source.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.SaveAndTestTraitment_TraitmentProc);
            source.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.SaveAndTestTraitment_TraitmentComplete);
            source.BeginExecute(base.FindForm(), new object[0]);
        }

        /// <summary>
        /// The "only on error" box is usable only while "send a message at the end" is checked;
        /// disabling it does not change its checked state.
        /// </summary>
        private void DisableCheck()
        {
            if (this.vCheckBoxSTP.Checked)
            {
                this.vCheckBoxSOE.Enabled = true;
            }
            else
            {
                this.vCheckBoxSOE.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds each plug-in cron task whose ControlLicence accepts the current licence, filtered
        /// by the current rights inside AddItem, then builds the list with GenListe.
        /// </summary>
        private void FillList(Categoriseur Liste)
        {
            global::IOLicence.IOLicence currentLicence = Replicateur.CurrentLicence;
            Rights currentRights = Replicateur.CurrentRights;
            foreach (PluginCronTache tache in PluginManager.DefaultManager.CronTasks)
            {
                if (tache.ControlLicence(currentLicence))
                {
                    Liste.AddItem(currentRights, tache);
                }
            }
            Liste.GenListe();
        }

        /// <summary>
        /// Joins the values of the checked rows with commas, taken from each row's last column (the
        /// number for weekdays and months, the label text elsewhere). If every row or no row is
        /// checked it returns "*". Example: minutes with 0 and 30 checked out of 12 rows gives
        /// "0,30"; all 12 checked gives "*".
        /// </summary>
        protected string GetChoice(BListViewItemCollection Collection)
        {
            int num = 0;
            int num2 = 0;
            string str = "";
            foreach (BListViewItem item in (ArrayList) Collection)
            {
                num2++;
                if (item.data[0].Check == CheckState.Checked)
                {
                    num++;
                    str = str + "," + Convert.ToString(item.data[item.data.Length - 1].donnee);
                }
            }
            if ((num2 == num) || (num < 1))
            {
                return "*";
            }
            return str.Substring(1);
        }

        protected override string GetSQLTableName()
        {
            return "crontab";
        }

        /// <summary>
        /// The task's instruction holds the times it is built at (last execution now, the next one
        /// from now), which nothing typed changes: they are taken from the snapshot before comparing.
        /// </summary>
        public override bool ContainHasBeenModified()
        {
            // Without a snapshot from an earlier load or save there is nothing to compare, so the
            // base rule decides.
            if (_SameDataDetector == null) return base.ContainHasBeenModified();
            this.PrepareData();
            Instructions Maintenant = GetInstructions();
            // Both time fields are copied from the snapshot into the fresh instruction, so only
            // user-editable fields can make IsSame fail.
            foreach (string Champ in new string[] { "lastexecution", "nextexecution" })
                ((InstructionIU)Maintenant[0]).Fields[Champ].Value = ((InstructionIU)_SameDataDetector[0]).Fields[Champ].Value;
            return !_SameDataDetector.IsSame(Maintenant);
        }

        /// <summary>
        /// The container window is built around this control instance.
        /// </summary>
        public override RecordObjectContainer GetNewRecordWindow()
        {
            return new CronTabRecordContainer(this);
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Nouvelle tâche automatique");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une tâche automatique");
        }

        /// <summary>
        /// Builds the designer layout. The options tab is not added to the tab control here;
        /// UpdateTabState adds it when the plug-in has a configuration control. The timer ticks
        /// every 30000 ms, that is 30 s, to refresh the next-run label. The SqlSelect column order
        /// fixes the indexes ReceiptSQLData reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.vTabControlMain = new VTabControl();
            this.vPageParams = new VTabPage();
            this.vGroupBox3 = new VGroupBox();
            this.vCheckBoxOSDProfil = new VCheckBox();
            this.vCheckBoxOSDAll = new VCheckBox();
            this.vLabel5 = new VLabel();
            this.vCheckBoxKill = new VCheckBox();
            this.vEditUtilisateur = new AvRechFile();
            this.vCheckBoxWEB = new VCheckBox();
            this.vEditReplicateur = new AvRechFile();
            this.vCheckBoxSOE = new VCheckBox();
            this.vCheckBoxSTP = new VCheckBox();
            this.vLabel4 = new VLabel();
            this.vGroupBox2 = new VGroupBox();
            this.vTextBox1 = new SchemaTextBox();
            this.bListTasks = new Categoriseur();
            this.vLabel3 = new VLabel();
            this.vGroupBox1 = new VGroupBox();
            this.vCronDateTimePicker = new MelnoBex.VDateTimePicker();
            this.avDate1 = new AvDate();
            this.vRadioRegulier = new VRadioButton();
            this.vRadioUnique = new VRadioButton();
            this.vLabelNE = new VLabel();
            this.vLabel1 = new VLabel();
            this.bListViewMin = new BListView();
            this.bColumnHeader1 = new BColumnHeader();
            this.bListViewMois = new BListView();
            this.bColumnHeader5 = new BColumnHeader();
            this.bListViewHeures = new BListView();
            this.bColumnHeader2 = new BColumnHeader();
            this.bListViewAnnees = new BListView();
            this.bColumnHeader6 = new BColumnHeader();
            this.bListViewJdS = new BListView();
            this.bColumnHeader3 = new BColumnHeader();
            this.bListViewJour = new BListView();
            this.bColumnHeader4 = new BColumnHeader();
            this.vPageTacheConf = new VTabPage();
            this.bColumnHeader7 = new BColumnHeader();
            this.timer1 = new Timer(this.components);
            this.vTabControlMain.SuspendLayout();
            this.vPageParams.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            base.SuspendLayout();
            TableSchema.Table = "crontab";
            this.vTabControlMain.Controls.Add(this.vPageParams);
            this.vTabControlMain.Dock = DockStyle.Fill;
            this.vTabControlMain.Location = new Point(0, 0);
            this.vTabControlMain.Name = "vTabControl1";
            this.vTabControlMain.SelectedIndex = 0;
            this.vTabControlMain.Size = new Size(700, 550);
            this.vTabControlMain.TabIndex = 0;
            this.vTabControlMain.SelectedIndexChanged += new EventHandler(this.vTabControl1_SelectedIndexChanged);
            this.vPageParams.Controls.Add(this.vGroupBox3);
            this.vPageParams.Controls.Add(this.vGroupBox2);
            this.vPageParams.Controls.Add(this.vGroupBox1);
            this.vPageParams.Location = new Point(4, 0x16);
            this.vPageParams.Name = "tabPage1";
            this.vPageParams.Padding = new Padding(3);
            this.vPageParams.Size = new Size(0x2b4, 0x20c);
            this.vPageParams.TabIndex = 0;
            this.vPageParams.Text = "Définition de la tâche";
            this.vPageParams.UseVisualStyleBackColor = true;
            this.vGroupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vGroupBox3.BackColor = SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vCheckBoxOSDProfil);
            this.vGroupBox3.Controls.Add(this.vCheckBoxOSDAll);
            this.vGroupBox3.Controls.Add(this.vLabel5);
            this.vGroupBox3.Controls.Add(this.vCheckBoxKill);
            this.vGroupBox3.Controls.Add(this.vEditUtilisateur);
            this.vGroupBox3.Controls.Add(this.vCheckBoxWEB);
            this.vGroupBox3.Controls.Add(this.vEditReplicateur);
            this.vGroupBox3.Controls.Add(this.vCheckBoxSOE);
            this.vGroupBox3.Controls.Add(this.vCheckBoxSTP);
            this.vGroupBox3.Controls.Add(this.vLabel4);
            this.vGroupBox3.Location = new Point(0x1a9, 6);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new Size(260, 0xec);
            this.vGroupBox3.TabIndex = 1;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Options";
            this.vCheckBoxOSDProfil.BackColor = SystemColors.Control;
            this.vCheckBoxOSDProfil.ImageFromIconPack = null;
            this.vCheckBoxOSDProfil.Location = new Point(13, 0xa8);
            this.vCheckBoxOSDProfil.Name = "vCheckBoxOSDProfil";
            this.vCheckBoxOSDProfil.Size = new Size(0xf1, 0x11);
            this.vCheckBoxOSDProfil.TabIndex = 15;
            this.vCheckBoxOSDProfil.Text = "Informer le propriétaire de l'avancement";
            this.vToolTip.SetToolTip(this.vCheckBoxOSDProfil, "Informe le propriétaire de la tâche de l'avancement de l'exécution par affichage OSD");
            this.vCheckBoxOSDProfil.UseVisualStyleBackColor = true;
            this.vCheckBoxOSDAll.BackColor = SystemColors.Control;
            this.vCheckBoxOSDAll.ImageFromIconPack = null;
            this.vCheckBoxOSDAll.Location = new Point(13, 190);
            this.vCheckBoxOSDAll.Name = "vCheckBoxOSDAll";
            this.vCheckBoxOSDAll.Size = new Size(0xf1, 0x11);
            this.vCheckBoxOSDAll.TabIndex = 14;
            this.vCheckBoxOSDAll.Text = "Informer tout le monde de l'avancement";
            this.vToolTip.SetToolTip(this.vCheckBoxOSDAll, "Informe les terminaux de l'avancement de l'exécution par affichage OSD");
            this.vCheckBoxOSDAll.UseVisualStyleBackColor = true;
            this.vLabel5.BackColor = SystemColors.Control;
            this.vLabel5.ForeColor = SystemColors.WindowText;
            this.vLabel5.Location = new Point(7, 0x4a);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new Size(0x47, 14);
            this.vLabel5.TabIndex = 5;
            this.vLabel5.Text = "&Propriétaire :";
            this.vCheckBoxKill.BackColor = SystemColors.Control;
            this.vCheckBoxKill.ImageFromIconPack = null;
            this.vCheckBoxKill.Location = new Point(13, 0xd5);
            this.vCheckBoxKill.Name = "vCheckBoxKill";
            this.vCheckBoxKill.Size = new Size(0xf1, 0x11);
            this.vCheckBoxKill.TabIndex = 3;
            this.vCheckBoxKill.Text = "Supprimer la tâc&he quand plus d'exécutions";
            this.vToolTip.SetToolTip(this.vCheckBoxKill, "Supprime la tâche du système une fois qu'elle a été exécutée pour la dernière fois.");
            this.vCheckBoxKill.UseVisualStyleBackColor = true;
            this.vEditUtilisateur.BackColor = SystemColors.Control;
            this.vEditUtilisateur.FormSize = new Size(0, 0);
            this.vEditUtilisateur.IgnoreRef = "";
            this.vEditUtilisateur.Location = new Point(85, 0x47);
            this.vEditUtilisateur.Name = "avRechFile2";
            this.vEditUtilisateur.PreActiveRechereche = false;
            this.vEditUtilisateur.Size = new Size(0xa9, 0x15);
            this.vEditUtilisateur.SqlAddTable = "profil";
            this.vEditUtilisateur.SqlChampDeReference = "no_profil";
            this.vEditUtilisateur.TabIndex = 13;
            this.vEditUtilisateur.TableToUse = AvRechFile.table.Profils;
            this.vEditUtilisateur.Titre = "";
            this.vCheckBoxWEB.BackColor = SystemColors.Control;
            this.vCheckBoxWEB.ImageFromIconPack = null;
            this.vCheckBoxWEB.Location = new Point(13, 0x91);
            this.vCheckBoxWEB.Name = "vCheckBoxWEB";
            this.vCheckBoxWEB.Size = new Size(0xe4, 0x11);
            this.vCheckBoxWEB.TabIndex = 2;
            this.vCheckBoxWEB.Text = "Prévenir les c&onnectés de l'exécution";
            this.vToolTip.SetToolTip(this.vCheckBoxWEB, "Préviens les utilisateurs actuellement connectés au service de réplication exécutant la tâche que celle-ci est en cours...");
            this.vCheckBoxWEB.UseVisualStyleBackColor = true;
            this.vEditReplicateur.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vEditReplicateur.BackColor = SystemColors.Control;
            this.vEditReplicateur.FormSize = new Size(0, 0);
            this.vEditReplicateur.IgnoreRef = "";
            this.vEditReplicateur.Location = new Point(13, 40);
            this.vEditReplicateur.Name = "avRechFile1";
            this.vEditReplicateur.PreActiveRechereche = false;
            this.vEditReplicateur.Size = new Size(0xf1, 0x15);
            this.vEditReplicateur.SqlAddTable = "rep_replicateur";
            this.vEditReplicateur.SqlChampDeReference = "no_rep_replicateur";
            this.vEditReplicateur.TabIndex = 12;
            this.vEditReplicateur.TableToUse = AvRechFile.table.Replicateurs;
            this.vEditReplicateur.Titre = "";
            this.vCheckBoxSOE.AutoSize = true;
            this.vCheckBoxSOE.BackColor = SystemColors.Control;
            this.vCheckBoxSOE.Checked = true;
            this.vCheckBoxSOE.CheckState = CheckState.Checked;
            this.vCheckBoxSOE.ImageFromIconPack = null;
            this.vCheckBoxSOE.Location = new Point(13, 0x7c);
            this.vCheckBoxSOE.Name = "vCheckBoxSOE";
            this.vCheckBoxSOE.Size = new Size(198, 0x11);
            this.vCheckBoxSOE.TabIndex = 1;
            this.vCheckBoxSOE.Text = "N'en&voyer le message que sur erreur";
            this.vCheckBoxSOE.UseVisualStyleBackColor = true;
            this.vCheckBoxSTP.AutoSize = true;
            this.vCheckBoxSTP.BackColor = SystemColors.Control;
            this.vCheckBoxSTP.Checked = true;
            this.vCheckBoxSTP.CheckState = CheckState.Checked;
            this.vCheckBoxSTP.ImageFromIconPack = null;
            this.vCheckBoxSTP.Location = new Point(13, 0x67);
            this.vCheckBoxSTP.Name = "vCheckBoxSTP";
            this.vCheckBoxSTP.Size = new Size(0xd7, 0x11);
            this.vCheckBoxSTP.TabIndex = 0;
            this.vCheckBoxSTP.Text = "Envoyer &un message à la fin de la tâche";
            this.vCheckBoxSTP.UseVisualStyleBackColor = true;
            this.vCheckBoxSTP.CheckedChanged += new EventHandler(this.vCheckBoxSTP_CheckedChanged);
            this.vLabel4.BackColor = SystemColors.Control;
            this.vLabel4.ForeColor = SystemColors.WindowText;
            this.vLabel4.Location = new Point(7, 0x17);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new Size(0xeb, 14);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "&Service sur lequel exécuter la tâche :";
            this.vGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vGroupBox2.BackColor = SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vTextBox1);
            this.vGroupBox2.Controls.Add(this.bListTasks);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Location = new Point(3, 6);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new Size(0x1a0, 0xec);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Tâche à exécuter";
            this.vTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vTextBox1.Champs = "libelle";
            this.vTextBox1.FileSchema = base.TableSchema;
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new Point(0x70, 0x12);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new Size(0x12a, 20);
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextChanged += new EventHandler(this.vTextBox1_TextChanged);
            this.bListTasks.AllowDrop = true;
            this.bListTasks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bListTasks.BackColor = SystemColors.Control;
            this.bListTasks.ImgDefaultDossier = "Dossier";
            this.bListTasks.Location = new Point(9, 0x2b);
            this.bListTasks.Name = "bListTasks";
            this.bListTasks.SelectedItem = null;
            this.bListTasks.Size = new Size(0x191, 0xbb);
            this.bListTasks.TabIndex = 3;
            this.bListTasks.SelectedChange += new EventHandler(this.bListTasks_SelectedIndexChanged);
            this.vLabel3.BackColor = SystemColors.Control;
            this.vLabel3.ForeColor = SystemColors.WindowText;
            this.vLabel3.Location = new Point(6, 0x15);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new Size(100, 0x12);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "&Nom de la tâche :";
            this.vGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vGroupBox1.BackColor = SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vCronDateTimePicker);
            this.vGroupBox1.Controls.Add(this.avDate1);
            this.vGroupBox1.Controls.Add(this.vRadioRegulier);
            this.vGroupBox1.Controls.Add(this.vRadioUnique);
            this.vGroupBox1.Controls.Add(this.vLabelNE);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.bListViewMin);
            this.vGroupBox1.Controls.Add(this.bListViewMois);
            this.vGroupBox1.Controls.Add(this.bListViewHeures);
            this.vGroupBox1.Controls.Add(this.bListViewAnnees);
            this.vGroupBox1.Controls.Add(this.bListViewJdS);
            this.vGroupBox1.Controls.Add(this.bListViewJour);
            this.vGroupBox1.Location = new Point(3, 0xf8);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new Size(0x2aa, 270);
            this.vGroupBox1.TabIndex = 2;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Déclenchement de la tâche";
            this.vCronDateTimePicker.Enabled = false;
            this.vCronDateTimePicker.Format = DateTimePickerFormat.Time;
            this.vCronDateTimePicker.Location = new Point(0x14d, 0x13);
            this.vCronDateTimePicker.Name = "vDateTimePicker1";
            this.vCronDateTimePicker.ShowUpDown = true;
            this.vCronDateTimePicker.Size = new Size(0x4a, 20);
            this.vCronDateTimePicker.TabIndex = 2;
            this.vCronDateTimePicker.Validated += new EventHandler(this.vDateTimePicker1_Validated);
            this.vCronDateTimePicker.DataChanged += new EventHandler(this.vDateTimePicker1_DataChanged);
            this.avDate1.BackColor = SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Enabled = false;
            this.avDate1.Location = new Point(0xce, 0x13);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new Size(0x79, 0x15);
            this.avDate1.TabIndex = 1;
            this.avDate1.Validated += new EventHandler(this.avDate1_Validated);
            this.avDate1.DataChanged += new EventHandler(this.avDate1_DataChanged);
            this.vRadioRegulier.AutoSize = true;
            this.vRadioRegulier.BackColor = SystemColors.Control;
            this.vRadioRegulier.Checked = true;
            this.vRadioRegulier.Location = new Point(0x13, 0x2e);
            this.vRadioRegulier.Name = "vRadioButton2";
            this.vRadioRegulier.Size = new Size(0xda, 0x11);
            this.vRadioRegulier.TabIndex = 3;
            this.vRadioRegulier.TabStop = true;
            this.vRadioRegulier.Text = "Dé&clencher la tâche à intervalle régulier :";
            this.vRadioRegulier.UseVisualStyleBackColor = true;
            this.vRadioRegulier.CheckedChanged += new EventHandler(this.vRadioButton2_CheckedChanged);
            this.vRadioUnique.AutoSize = true;
            this.vRadioUnique.BackColor = SystemColors.Control;
            this.vRadioUnique.Location = new Point(0x13, 20);
            this.vRadioUnique.Name = "vRadioButton1";
            this.vRadioUnique.Size = new Size(0xb5, 0x11);
            this.vRadioUnique.TabIndex = 0;
            this.vRadioUnique.Text = "&Déclencher la tâche une fois, le :";
            this.vRadioUnique.UseVisualStyleBackColor = true;
            this.vRadioUnique.CheckedChanged += new EventHandler(this.vRadioButton1_CheckedChanged);
            this.vLabelNE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vLabelNE.BackColor = SystemColors.Control;
            this.vLabelNE.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.vLabelNE.ForeColor = SystemColors.WindowText;
            this.vLabelNE.Location = new Point(0x19d, 0x27);
            this.vLabelNE.Name = "vLabelNE";
            this.vLabelNE.Size = new Size(0xc6, 0x10);
            this.vLabelNE.TabIndex = 5;
            this.vLabelNE.Text = "?";
            this.vLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(0x19d, 0x17);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(0xc6, 0x10);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "Prochain déclenchement de la tâche :";
            this.bListViewMin.AllowDrop = true;
            this.bListViewMin.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.bListViewMin.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewMin.BackColor_ligne2 = SystemColors.Window;
            this.bListViewMin.ColorDisable = SystemColors.GrayText;
            this.bListViewMin.ColorFondTotal = SystemColors.Window;
            this.bListViewMin.ColorGrille = Color.LightGray;
            this.bListViewMin.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewMin.ColorSelectContour = SystemColors.Highlight;
            this.bListViewMin.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewMin.ColorTotal = SystemColors.WindowText;
            this.bListViewMin.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader1 });
            this.bListViewMin.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewMin.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewMin.Location = new Point(40, 0x45);
            this.bListViewMin.Name = "bListViewMin";
            this.bListViewMin.Size = new Size(0x4d, 0xc2);
            this.bListViewMin.TabIndex = 6;
            this.bListViewMin.TailleHeader = 20;
            this.bListViewMin.Tailleligne = 0x12;
            this.bListViewMin.TailleSupHeader = 20;
            this.bListViewMin.Text = "bListView1";
            this.bListViewMin.TreeColumn = null;
            this.bListViewMin.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader1.CheckBox = true;
            this.bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader1.ColForeColor = Color.Black;
            this.bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader1.ForeColor = SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListViewMin;
            this.bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader1.Text = "Minutes";
            this.bColumnHeader1.Width = 50;
            this.bListViewMois.AllowDrop = true;
            this.bListViewMois.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bListViewMois.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewMois.BackColor_ligne2 = SystemColors.Window;
            this.bListViewMois.ColorDisable = SystemColors.GrayText;
            this.bListViewMois.ColorFondTotal = SystemColors.Window;
            this.bListViewMois.ColorGrille = Color.LightGray;
            this.bListViewMois.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewMois.ColorSelectContour = SystemColors.Highlight;
            this.bListViewMois.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewMois.ColorTotal = SystemColors.WindowText;
            this.bListViewMois.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader5 });
            this.bListViewMois.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewMois.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewMois.Location = new Point(0x18a, 0x45);
            this.bListViewMois.Name = "bListViewMois";
            this.bListViewMois.Size = new Size(0xac, 0xc2);
            this.bListViewMois.TabIndex = 10;
            this.bListViewMois.TailleHeader = 20;
            this.bListViewMois.Tailleligne = 0x12;
            this.bListViewMois.TailleSupHeader = 20;
            this.bListViewMois.Text = "bListViewMois";
            this.bListViewMois.TreeColumn = null;
            this.bListViewMois.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader5.CheckBox = true;
            this.bColumnHeader5.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader5.ColForeColor = Color.Black;
            this.bColumnHeader5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader5.ForeColor = SystemColors.ControlText;
            this.bColumnHeader5.IconPackImg = null;
            this.bColumnHeader5.ListView = this.bListViewMois;
            this.bColumnHeader5.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader5.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader5.Text = "Mois";
            this.bColumnHeader5.Width = 90;
            this.bListViewHeures.AllowDrop = true;
            this.bListViewHeures.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.bListViewHeures.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewHeures.BackColor_ligne2 = SystemColors.Window;
            this.bListViewHeures.ColorDisable = SystemColors.GrayText;
            this.bListViewHeures.ColorFondTotal = SystemColors.Window;
            this.bListViewHeures.ColorGrille = Color.LightGray;
            this.bListViewHeures.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewHeures.ColorSelectContour = SystemColors.Highlight;
            this.bListViewHeures.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewHeures.ColorTotal = SystemColors.WindowText;
            this.bListViewHeures.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader2 });
            this.bListViewHeures.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewHeures.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewHeures.Location = new Point(0x7b, 0x45);
            this.bListViewHeures.Name = "bListViewHeures";
            this.bListViewHeures.Size = new Size(0x4a, 0xc2);
            this.bListViewHeures.TabIndex = 7;
            this.bListViewHeures.TailleHeader = 20;
            this.bListViewHeures.Tailleligne = 0x12;
            this.bListViewHeures.TailleSupHeader = 20;
            this.bListViewHeures.Text = "bListViewHeures";
            this.bListViewHeures.TreeColumn = null;
            this.bListViewHeures.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader2.CheckBox = true;
            this.bColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader2.ColForeColor = Color.Black;
            this.bColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader2.ForeColor = SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListViewHeures;
            this.bColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader2.Text = "Heures";
            this.bColumnHeader2.Width = 50;
            this.bListViewAnnees.AllowDrop = true;
            this.bListViewAnnees.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.bListViewAnnees.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewAnnees.BackColor_ligne2 = SystemColors.Window;
            this.bListViewAnnees.ColorDisable = SystemColors.GrayText;
            this.bListViewAnnees.ColorFondTotal = SystemColors.Window;
            this.bListViewAnnees.ColorGrille = Color.LightGray;
            this.bListViewAnnees.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewAnnees.ColorSelectContour = SystemColors.Highlight;
            this.bListViewAnnees.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewAnnees.ColorTotal = SystemColors.WindowText;
            this.bListViewAnnees.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader6 });
            this.bListViewAnnees.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewAnnees.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewAnnees.Location = new Point(0x23c, 0x45);
            this.bListViewAnnees.Name = "bListViewAnnees";
            this.bListViewAnnees.Size = new Size(0x5b, 0xc2);
            this.bListViewAnnees.TabIndex = 11;
            this.bListViewAnnees.TailleHeader = 20;
            this.bListViewAnnees.Tailleligne = 0x12;
            this.bListViewAnnees.TailleSupHeader = 20;
            this.bListViewAnnees.Text = "bListView2";
            this.bListViewAnnees.TreeColumn = null;
            this.bListViewAnnees.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader6.CheckBox = true;
            this.bColumnHeader6.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader6.ColForeColor = Color.Black;
            this.bColumnHeader6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader6.ForeColor = SystemColors.ControlText;
            this.bColumnHeader6.IconPackImg = null;
            this.bColumnHeader6.ListView = this.bListViewAnnees;
            this.bColumnHeader6.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader6.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader6.Text = "Années";
            this.bColumnHeader6.Width = 70;
            this.bListViewJdS.AllowDrop = true;
            this.bListViewJdS.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.bListViewJdS.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewJdS.BackColor_ligne2 = SystemColors.Window;
            this.bListViewJdS.ColorDisable = SystemColors.GrayText;
            this.bListViewJdS.ColorFondTotal = SystemColors.Window;
            this.bListViewJdS.ColorGrille = Color.LightGray;
            this.bListViewJdS.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewJdS.ColorSelectContour = SystemColors.Highlight;
            this.bListViewJdS.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewJdS.ColorTotal = SystemColors.WindowText;
            this.bListViewJdS.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader3 });
            this.bListViewJdS.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewJdS.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewJdS.Location = new Point(0xcb, 0x45);
            this.bListViewJdS.Name = "bListViewJdS";
            this.bListViewJdS.Size = new Size(0x66, 0xc2);
            this.bListViewJdS.TabIndex = 8;
            this.bListViewJdS.TailleHeader = 20;
            this.bListViewJdS.Tailleligne = 0x12;
            this.bListViewJdS.TailleSupHeader = 20;
            this.bListViewJdS.Text = "bListView5";
            this.bListViewJdS.TreeColumn = null;
            this.bListViewJdS.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader3.CheckBox = true;
            this.bColumnHeader3.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader3.ColForeColor = Color.Black;
            this.bColumnHeader3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader3.ForeColor = SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListViewJdS;
            this.bColumnHeader3.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader3.Text = "Jours de la semaine";
            this.bColumnHeader3.Width = 90;
            this.bListViewJour.AllowDrop = true;
            this.bListViewJour.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.bListViewJour.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.bListViewJour.BackColor_ligne2 = SystemColors.Window;
            this.bListViewJour.ColorDisable = SystemColors.GrayText;
            this.bListViewJour.ColorFondTotal = SystemColors.Window;
            this.bListViewJour.ColorGrille = Color.LightGray;
            this.bListViewJour.ColorPreSelectFond = Color.FromArgb(0xe7, 0xed, 0xf5);
            this.bListViewJour.ColorSelectContour = SystemColors.Highlight;
            this.bListViewJour.ColorSelectFond = Color.FromArgb(0xb9, 0xcb, 0xe7);
            this.bListViewJour.ColorTotal = SystemColors.WindowText;
            this.bListViewJour.Columns.AddRange(new BColumnHeader[] { this.bColumnHeader4 });
            this.bListViewJour.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListViewJour.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListViewJour.Location = new Point(0x137, 0x45);
            this.bListViewJour.Name = "bListViewJour";
            this.bListViewJour.Size = new Size(0x4d, 0xc2);
            this.bListViewJour.TabIndex = 9;
            this.bListViewJour.TailleHeader = 20;
            this.bListViewJour.Tailleligne = 0x12;
            this.bListViewJour.TailleSupHeader = 20;
            this.bListViewJour.Text = "bListViewJour";
            this.bListViewJour.TreeColumn = null;
            this.bListViewJour.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.bListViewMin_EvCheckBoxChange);
            this.bColumnHeader4.CheckBox = true;
            this.bColumnHeader4.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader4.ColForeColor = Color.Black;
            this.bColumnHeader4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader4.ForeColor = SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ListView = this.bListViewJour;
            this.bColumnHeader4.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader4.Text = "Jours";
            this.bColumnHeader4.Width = 50;
            this.vPageTacheConf.Location = new Point(4, 0x16);
            this.vPageTacheConf.Name = "tabPage2";
            this.vPageTacheConf.Padding = new Padding(3);
            this.vPageTacheConf.Size = new Size(0x2b4, 0x20c);
            this.vPageTacheConf.TabIndex = 1;
            this.vPageTacheConf.Text = "Options de la tâche";
            this.vPageTacheConf.UseVisualStyleBackColor = true;
            this.bColumnHeader7.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader7.ColForeColor = Color.Black;
            this.bColumnHeader7.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.bColumnHeader7.ForeColor = SystemColors.ControlText;
            this.bColumnHeader7.IconPackImg = null;
            this.bColumnHeader7.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader7.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.timer1.Enabled = true;
            this.timer1.Interval = 0x7530;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.Controls.Add(this.vTabControlMain);
            base.IdTable = "no_crontab";
            base.Name = "CronTabRecord";
            this.Size = new Size(700, 550);
            base.SqlSelect = "no_profil, no_rep_replicateur, libelle, minutes, heures, jom, mois, annee, jos, operation, args, options FROM crontab";
            base.ContainerShown += new EventHandler(this.CronTabRecord_ContainerShown);
            this.vTabControlMain.ResumeLayout(false);
            this.vPageParams.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox3.PerformLayout();
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Insert and update share one instruction from _Tache, so the task object decides how a
        /// new row and an existing row differ.
        /// </summary>
        protected override Instruction InstructionAdd()
        {
            return this._Tache.InstructionSave();
        }

        /// <summary>
        /// Deletion needs only the reference and the quarantine argument, not the edited state.
        /// </summary>
        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return CronTache.InstructionDelete(reference, Quarantaine);
        }

        protected override Instruction InstructionUpdate(string reference)
        {
            return this._Tache.InstructionSave();
        }

        /// <summary>
        /// Copies the form into _Tache. Each option bit is first cleared, then set only if its box
        /// is checked, so unchecking a box removes a bit loaded from the database. The name is
        /// stored trimmed and lower-cased, for example "  Backup " becomes "backup".
        /// </summary>
        protected override void PrepareData()
        {
            base.PrepareData();
            this._Tache.Flags &= ~CronTabOptions.StGetReportByEmail;
            if (this.vCheckBoxSTP.Checked)
            {
                this._Tache.Flags |= CronTabOptions.StGetReportByEmail;
            }
            this._Tache.Flags &= ~CronTabOptions.StGetReportOnlyWhenError;
            if (this.vCheckBoxSOE.Checked)
            {
                this._Tache.Flags |= CronTabOptions.StGetReportOnlyWhenError;
            }
            this._Tache.Flags &= ~CronTabOptions.StKnowBackToOnline;
            if (this.vCheckBoxWEB.Checked)
            {
                this._Tache.Flags |= CronTabOptions.StKnowBackToOnline;
            }
            this._Tache.Flags &= ~CronTabOptions.StOneShotTask;
            if (this.vCheckBoxKill.Checked)
            {
                this._Tache.Flags |= CronTabOptions.StOneShotTask;
            }
            this._Tache.Flags &= ~CronTabOptions.OsdNotifyOwner;
            if (this.vCheckBoxOSDProfil.Checked)
            {
                this._Tache.Flags |= CronTabOptions.OsdNotifyOwner;
            }
            this._Tache.Flags &= ~CronTabOptions.OsdNotifyEveryone;
            if (this.vCheckBoxOSDAll.Checked)
            {
                this._Tache.Flags |= CronTabOptions.OsdNotifyEveryone;
            }
            this._Tache.Libelle = this.vTextBox1.Text.ToLower().Trim();
            this._Tache.NoReplicateur = this.vEditReplicateur.Choix;
            // With no selection, PluginEntryName keeps whatever value it already had.
            ICategorizableItem selectedItem = this.bListTasks.SelectedItem;
            if (selectedItem != null)
            {
                this._Tache.PluginEntryName = selectedItem.Id;
            }
            this._Tache.NoProfil = this.vEditUtilisateur.Choix;
        }

        /// <summary>
        /// Column indexes follow SqlSelect: 0 owner, 1 service, 2 name, 3 minutes, 4 hours, 5 day
        /// of month, 6 month, 7 year, 8 weekday, 9 plug-in entry, 10 configuration, 11 option bits.
        /// SetDateString takes minutes, hours, day, weekday, month, year, so the weekday column 8
        /// is passed fourth.
        /// </summary>
        protected override void ReceiptSQLData(string[] SqlDatas)
        {
            base.ReceiptSQLData(SqlDatas);
            this._Tache = new CronTache();
            this._Tache.NoTache = Convert.ToString(this._Reference);
            this._Tache.NoProfil = SqlDatas[0];
            this._Tache.NoReplicateur = SqlDatas[1];
            this._Tache.Libelle = SqlDatas[2];
            this._Tache.SetDateString(SqlDatas[3], SqlDatas[4], SqlDatas[5], SqlDatas[8], SqlDatas[6], SqlDatas[7]);
            this._Tache.PluginEntryName = SqlDatas[9];
            this._Tache.Config = SqlDatas[10];
            this._Tache.Flags = (CronTabOptions) Convert.ToInt32(SqlDatas[11]);
            this.vEditReplicateur.Choix = this._Tache.NoReplicateur;
            this.vEditUtilisateur.Choix = this._Tache.NoProfil;
            // The name is written with the change handler detached, so a loaded name does not
            // count as typed and stays fixed when the plug-in selection changes.
            this.vTextBox1.TextChanged -= new EventHandler(this.vTextBox1_TextChanged);
            this.vTextBox1.Text = this._Tache.Libelle;
            this.vTextBox1.TextChanged += new EventHandler(this.vTextBox1_TextChanged);
            this.vCheckBoxSOE.Checked = (this._Tache.Flags & CronTabOptions.StGetReportOnlyWhenError) != 0;
            this.vCheckBoxSTP.Checked = (this._Tache.Flags & CronTabOptions.StGetReportByEmail) != 0;
            this.vCheckBoxWEB.Checked = (this._Tache.Flags & CronTabOptions.StKnowBackToOnline) != 0;
            this.vCheckBoxOSDProfil.Checked = (this._Tache.Flags & CronTabOptions.OsdNotifyOwner) != 0;
            this.vCheckBoxOSDAll.Checked = (this._Tache.Flags & CronTabOptions.OsdNotifyEveryone) != 0;
            this.vCheckBoxKill.Checked = (this._Tache.Flags & CronTabOptions.StOneShotTask) != 0;
            // SelectTache throws if the stored plug-in is not among the offered entries, so such a
            // row stops loading here.
            this.SelectTache(this._Tache.PluginEntryName);
            this.DisableCheck();
            this.SyncTab(this._Tache.Minutes, this.bListViewMin.Items);
            this.SyncTab(this._Tache.Heures, this.bListViewHeures.Items);
            this.SyncTab(this._Tache.JdS, this.bListViewJdS.Items);
            this.SyncTab(this._Tache.Jours, this.bListViewJour.Items);
            this.SyncTab(this._Tache.Mois, this.bListViewMois.Items);
            this.SyncTab(this._Tache.Annee, this.bListViewAnnees.Items);
            this.ComputeNextTime();
            try
            {
                // A schedule with exactly one year, month, day, hour and minute is shown as a
                // one-time run. If those values do not form a valid date (for example day 31 in a
                // 30-day month) or a field array is missing, the catch falls back to regular mode.
                if ((this._Tache.Annee.Length == 1) && (this._Tache.Mois.Length == 1) && (this._Tache.Jours.Length == 1) && (this._Tache.Heures.Length == 1) && (this._Tache.Minutes.Length == 1))
                {
                    this.avDate1.Date = new DateTime(this._Tache.Annee[0], this._Tache.Mois[0], this._Tache.Jours[0]);
                    this.vCronDateTimePicker.Value = new DateTime(this._Tache.Annee[0], this._Tache.Mois[0], this._Tache.Jours[0], this._Tache.Heures[0], this._Tache.Minutes[0], 0);
                    this.vRadioUnique.Checked = true;
                }
                else
                {
                    this.vRadioRegulier.Checked = true;
                }
            }
            catch
            {
                this.vRadioRegulier.Checked = true;
            }
        }

        /// <summary>
        /// The DataWrited handler is attached before the inherited ThreadLecture_TraitmentComplete
        /// is called, so if that call writes the record, CronTabRecord_DataWrited runs and launches
        /// the test. If validation fails, nothing is attached.
        /// </summary>
        public void SaveAndTest()
        {
            this.PrepareData();
            if (this.CheckData())
            {
                base.DataWrited += new RecordObjectControl.DataWritedEventHandler(this.CronTabRecord_DataWrited);
                bool exceptionHandled = false;
                this.ThreadLecture_TraitmentComplete(null, null, ref exceptionHandled);
            }
        }

        /// <summary>
        /// The confirmation is shown only when the job finished without an error.
        /// </summary>
        private void SaveAndTestTraitment_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                if (Error == null)
                {
                    new GeneralAlertWindow("", LoadPack.Translate("La tâche a bien été programmée sur le service et va débuter immédiatement !"), CurrentUser.Params.Comportement.AlertDurationSec);
                }
            }
        }

        /// <summary>
        /// Sends LAUNCHCRON with the row reference to the service. Any answer other than OK is
        /// raised as a RepException, so the completion handler receives an error and shows no
        /// confirmation.
        /// </summary>
        private void SaveAndTestTraitment_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            Stats.ChangeToStep(1, 3);
            Stats.CurrentNbMade += 1L;
            RepMessage message = Replicateur.Send(Source, TALDABEXPacket.BuildQuery("LAUNCHCRON", Convert.ToString(this._Reference)));
            if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new RepException(message);
            }
        }

        /// <summary>
        /// Pre-sets the plug-in and its configuration, then locks the plug-in list so the caller's
        /// choice cannot be changed. An unknown plug-in throws from SelectTache.
        /// </summary>
        public void SetPreRecordedParams(PluginCronTache CronType, string XmlArgs)
        {
            this.SelectTache(CronType.GetUniqueIdentifier());
            this._Tache.Config = XmlArgs;
            this.bListTasks.Enabled = false;
        }

        /// <summary>
        /// Asks the task for its first run after now. A result whose year is not above 2000 is read
        /// as no future run and shown as "Jamais !".
        /// </summary>
        protected void ComputeNextTime()
        {
            DateTime date = this._Tache.GetNextExecution(DateTime.Now);
            if (date.Year > 0x7d0)
            {
                this.vLabelNE.Text = LoadPack.StringFormat("{0} à {1}", new object[] { date.ToLongDateString(), date.ToShortTimeString() });
            }
            else
            {
                this.vLabelNE.Text = LoadPack.Translate("Jamais !");
            }
        }

        /// <summary>
        /// SelectedEntry reports whether the entry exists in the list; only then is the options tab
        /// refreshed, otherwise an exception is thrown.
        /// </summary>
        protected void SelectTache(string EntryName)
        {
            bool flag = false;
            if (this.bListTasks.SelectedEntry(EntryName))
            {
                flag = true;
                this.UpdateTabState();
            }
            if (!flag)
            {
                throw new Exception(LoadPack.Translate("La tâche automatisée spécifiée est inconnue !"));
            }
        }

        /// <summary>
        /// Checks each row whose last-column value, read as an integer, appears in tab. A null tab
        /// checks every row, matching the "*" that GetChoice produces when all rows are checked. A
        /// stored value with no matching row, such as minute 7, leaves no row checked for it.
        /// </summary>
        private void SyncTab(int[] tab, BListViewItemCollection Collection)
        {
            List<int> list = new List<int>();
            if (tab != null)
            {
                list.AddRange(tab);
            }
            for (int i = 0; i < Collection.Count; i++)
            {
                if ((tab == null) || list.Contains(Convert.ToInt32(Collection[i].data[Collection[i].data.Length - 1].donnee)))
                {
                    Collection[i].data[0].Check = CheckState.Checked;
                }
                else
                {
                    Collection[i].data[0].Check = CheckState.Unchecked;
                }
            }
        }

        /// <summary>
        /// Keeps the next-run label current as time passes, every 30 s.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.ComputeNextTime();
        }

        /// <summary>
        /// Everything is disabled first, then only the controls of the selected mode are enabled,
        /// so exactly one set is editable.
        /// </summary>
        private void UpdateGrise()
        {
            try
            {
                base.SuspendLayout();
                this.avDate1.Enabled = false;
                this.vCronDateTimePicker.Enabled = false;
                this.bListViewAnnees.Enabled = false;
                this.bListViewMois.Enabled = false;
                this.bListViewJour.Enabled = false;
                this.bListViewJdS.Enabled = false;
                this.bListViewHeures.Enabled = false;
                this.bListViewMin.Enabled = false;
                if (this.vRadioUnique.Checked)
                {
                    this.avDate1.Enabled = true;
                    this.vCronDateTimePicker.Enabled = true;
                }
                else
                {
                    this.bListViewAnnees.Enabled = true;
                    this.bListViewMois.Enabled = true;
                    this.bListViewJour.Enabled = true;
                    this.bListViewJdS.Enabled = true;
                    this.bListViewHeures.Enabled = true;
                    this.bListViewMin.Enabled = true;
                }
            }
            finally
            {
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Builds a one-time schedule with the weekday field left at "*". Example: time 09:30 and a
        /// date of day 14 in month 3 give minutes "30", hours "9", day "14", weekday "*", month
        /// "3", plus that date's year.
        /// </summary>
        private void UpdateOneTime()
        {
            this._Tache.SetDateString(this.vCronDateTimePicker.Value.Minute.ToString(), this.vCronDateTimePicker.Value.Hour.ToString(), this.avDate1.Date.Day.ToString(), "*", this.avDate1.Date.Month.ToString(), this.avDate1.Date.Year.ToString());
            this.ComputeNextTime();
        }

        /// <summary>
        /// Drops the plug-in's configuration control from the options tab and releases it.
        /// </summary>
        private void VideTacheConf()
        {
            for (int i = this.vPageTacheConf.Controls.Count - 1; i >= 0; i--)
            {
                this.vPageTacheConf.Controls[i].Dispose();
            }
            this.vPageTacheConf.Controls.Clear();
        }

        /// <summary>
        /// Discards any loaded configuration control, then shows the options tab only if the
        /// plug-in declares a configuration type. The control itself is built later, when the tab
        /// is selected.
        /// </summary>
        private void UpdateTabState()
        {
            try
            {
                base.SuspendLayout();
                this.VideTacheConf();
                string objectType = this._Tache.PluginInfos.VisualConfigObjectType;
                if (objectType != "")
                {
                    if (!this.vTabControlMain.TabPages.Contains(this.vPageTacheConf))
                    {
                        this.vTabControlMain.TabPages.Add(this.vPageTacheConf);
                    }
                }
                else
                {
                    this.vTabControlMain.TabPages.Remove(this.vPageTacheConf);
                }
            }
            catch
            {
            }
            finally
            {
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Rebuilds all six fields from the lists in SetDateString order and logs the resulting
        /// date string at debug level.
        /// </summary>
        private void UpdateWithList()
        {
            this._Tache.SetDateString(this.GetChoice(this.bListViewMin.Items), this.GetChoice(this.bListViewHeures.Items), this.GetChoice(this.bListViewJour.Items), this.GetChoice(this.bListViewJdS.Items), this.GetChoice(this.bListViewMois.Items), this.GetChoice(this.bListViewAnnees.Items));
            RensarenLogs.logs.AddDebugMsg("Valeur de DateString : " + this._Tache.GetDateString());
            this.ComputeNextTime();
        }

        /// <summary>
        /// Keeps the "only on error" box usable only while its parent option is checked.
        /// </summary>
        private void vCheckBoxSTP_CheckedChanged(object sender, EventArgs e)
        {
            this.DisableCheck();
        }

        private void vDateTimePicker1_DataChanged(object sender, EventArgs e)
        {
            this.UpdateOneTime();
        }

        private void vDateTimePicker1_Validated(object sender, EventArgs e)
        {
            this.UpdateOneTime();
        }

        /// <summary>
        /// Both radio buttons share this logic: grey out the other mode's controls, then rebuild
        /// the schedule from the mode now selected.
        /// </summary>
        private void vRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateGrise();
            if (this.vRadioUnique.Checked)
            {
                this.UpdateOneTime();
            }
            else
            {
                this.UpdateWithList();
            }
        }

        private void vRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateGrise();
            if (this.vRadioUnique.Checked)
            {
                this.UpdateOneTime();
            }
            else
            {
                this.UpdateWithList();
            }
        }

        /// <summary>
        /// Entering the options tab rebuilds the plug-in control from scratch and loads it from
        /// _Tache.Config. Leaving the tab saves the control back into _Tache.Config. Either way the
        /// form is copied into _Tache afterwards.
        /// </summary>
        private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.vTabControlMain.SelectedTab == this.vPageTacheConf)
            {
                try
                {
                    this.vPageTacheConf.SuspendLayout();
                    this.VideTacheConf();
                    // The parts share one assembly: the assembly a "type, part" name gives is dropped.
                    string objectType = this._Tache.PluginInfos.VisualConfigObjectType.Split(',')[0].Trim();
                    // The configuration control type is looked up in this order: the calling
                    // assembly, this assembly (by the name without its old assembly), Type.GetType, and finally the plug-in manager. The
                    // plug-in manager is given the part of the type name before the first dot as
                    // the assembly name.
                    ICronConfControl confControl = (ICronConfControl) Assembly.GetCallingAssembly().CreateInstance(objectType);
                    if (confControl == null)
                    {
                        confControl = (ICronConfControl) Assembly.GetExecutingAssembly().CreateInstance(objectType.Split(',')[0].Trim());
                    }
                    if (confControl == null)
                    {
                        Type type = Type.GetType(objectType);
                        if (type != null)
                        {
                            confControl = (ICronConfControl) Activator.CreateInstance(type);
                        }
                    }
                    if (confControl == null)
                    {
                        confControl = (ICronConfControl) PluginManager.DefaultManager.CreateInstance(objectType.Split(new char[] { '.' }, 2)[0], objectType);
                    }
                    // Each cast to ICronConfControl above throws if the created object does not
                    // implement it. A control that is not a Control is not shown.
                    Control control = confControl as Control;
                    if (control != null)
                    {
                        // The owner profile is posted before the control is added and before
                        // LoadFromString, so the control knows the owner when it reads its
                        // settings.
                        confControl.PostData(this.vEditUtilisateur.Choix);
                        this.vPageTacheConf.Controls.Add(control);
                        // A control with a minimum size makes the page scroll rather than shrink
                        // it below that size, with a 5-pixel bottom margin.
                        if ((control.MinimumSize.Height > 0) || (control.MinimumSize.Width > 0))
                        {
                            this.vPageTacheConf.AutoScroll = true;
                            this.vPageTacheConf.AutoScrollMinSize = new Size(control.MinimumSize.Width, control.MinimumSize.Height);
                            this.vPageTacheConf.AutoScrollMargin = new Size(0, 5);
                        }
                        else
                        {
                            this.vPageTacheConf.AutoScroll = false;
                        }
                        control.Dock = DockStyle.Fill;
                        confControl.LoadFromString(this._Tache.Config);
                    }
                }
                finally
                {
                    this.vPageTacheConf.ResumeLayout();
                }
            }
            else if (this.vPageTacheConf.Controls.Count > 0)
            {
                this._Tache.Config = ((ICronConfControl) this.vPageTacheConf.Controls[0]).SaveToString();
            }
            // The instruction built here is discarded; the call only builds it from the current
            // form state.
            this.PrepareData();
            this._Tache.InstructionSave();
        }

        /// <summary>
        /// Only edits the code did not make itself mark the name as user-chosen.
        /// </summary>
        private void vTextBox1_TextChanged(object sender, EventArgs e)
        {
            if (!this._AutoTextModify)
            {
                this._HaveNameModify = true;
            }
        }
    }
}
