/*
 * Shows replication services in a list that refreshes on a timer, combining rows from the
 * rep_replicateur table with live status notices received over the replication link. OnStart
 * registers a handler for "GREPSTAT" notices, starts a one-second timer and ticks once at once;
 * each notice is parsed into a RepState and stored under a host:port key, behind a lock. When the
 * refresh interval has passed and the hosting form is visible, the tick asks the replicator for
 * statuses in a background Traitment and then calls GeneListe. After list generation the table is
 * read again to update, add and drop entries, and each row is built from the stored data and the
 * latest live state. OnClose stops the timer and removes the notice handler, so OnStart and
 * OnClose are meant to be called as a pair.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Listes;
using System.Drawing;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LienSGBDM;
using System.Windows.Forms;
using DesignProgress;
using DalvaFen;
using LoadResources;
using NetworkLayer.Comm;
using RepClient.RepMessaging;
using Browse;
using RepGestionSQL;
using System.Threading;
using MelnoBex;

namespace Parametrage.Replication
{
    /// <summary>
    /// List of replication services keyed by RepBrowseMemData.Id; SetProgressBar must be called
    /// before OnStart, since the timer tick and the list reload both write to the progress bar.
    /// </summary>
    public class RepBrowseMem : BrowseMem<RepBrowseMemData>
    {
        // Private
        private BColumnHeader bColumnHeaderIconSync;
        private BColumnHeader bColumnHeaderIconRepair;
        private BColumnHeader bColumnHeaderIconBlocked;
        private BColumnHeader bColumnHeaderIconRestore;
        private BColumnHeader bColumnHeaderIconOnLive;
        private BColumnHeader bColumnHeaderRepName;
        private BColumnHeader bColumnHeaderHost;
        private BColumnHeader bColumnHeaderPort;
        private BColumnHeader bColumnHeaderParent;
        private BColumnHeader bColumnHeaderMag;

        /// <summary>
        /// Two delay columns: "pr" uses the medium send/receive marks and "ts" uses the all
        /// send/receive marks, both shown through FormatageRetard.
        /// </summary>
        private BColumnHeader bColumnHeaderLatingAll;
        private BColumnHeader bColumnHeaderLatingPR;
        private BColumnHeader bColumnHeaderLastSynchro;


        /// <summary>
        /// Ticks every second; a refresh happens only when the elapsed time reaches _RefreshTime,
        /// so the tick rate only sets how smoothly the progress bar moves.
        /// </summary>
        private System.Windows.Forms.Timer vTimer;

        /// <summary>
        /// Styles are added to StyleCase in declaration order; the rows refer to them through the
        /// numeric Apparence values set in FormatRetard, Iconize and the row builder.
        /// </summary>
        private BStyle bStyleRetardSnd;
        private BStyle bStyleRetardRec;
        private BStyle bStyleRepBlock;
        private BStyle bStyleRepRestore;
        private BStyle bStyleRepRepair;
        private BStyle bStyleRepSync;
        private BStyle bStyleOffLine;
        private BStyle bStyleOnline;
        private BStyle bStyleSemiOnline;

        /// <summary>
        /// Seconds between two refreshes; reset after each list load to 15, 30 or 60 depending on
        /// the row count, and also used to judge when a live state is too old.
        /// </summary>
        private int _RefreshTime = 15;
        /// <summary>
        /// Starts far in the past so the first tick, fired directly from OnStart, finds the
        /// interval elapsed and refreshes at once.
        /// </summary>
        private DateTime _LastRefresh = new DateTime(2000, 1, 1);

        /// <summary>
        /// Last RepState received for one service, with the local time it arrived; GetLiveState
        /// ignores it once it is older than _RefreshTime + 30 seconds.
        /// </summary>
        private class LiveState
        {
            public RepState State;
            public DateTime UpdateDate = DateTime.Now;
            public void Update(RepState State)
            {
                this.UpdateDate = DateTime.Now;
                this.State = State;
            }
        }

        /// <summary>
        /// Keyed by trimmed, lower-cased host, a colon and the port (" Srv01 " and 4000 give
        /// "srv01:4000"); the same key is rebuilt from list data in the row builder, so both sides
        /// must build it identically. Every access goes through lock on this dictionary.
        /// </summary>
        private Dictionary<string, LiveState> _LiveStates = new Dictionary<string, LiveState>();

        public RepBrowseMem()
            : base()
        {
            this.vTimer = new System.Windows.Forms.Timer();
            this.vTimer.Interval = 1000;
            this.vTimer.Tick += new System.EventHandler(this.vTimer_Tick);
            this.bColumnHeaderRepName = new BColumnHeader();
            this.bColumnHeaderHost = new BColumnHeader();
            this.bColumnHeaderPort = new BColumnHeader();
            this.bColumnHeaderParent = new BColumnHeader();
            this.bColumnHeaderMag = new BColumnHeader();
            this.bColumnHeaderLatingPR = new BColumnHeader();
            this.bColumnHeaderLatingAll = new BColumnHeader();
            this.bColumnHeaderLastSynchro = new BColumnHeader();
            this.bStyleRetardSnd = new BStyle(this);
            this.bStyleRetardRec = new BStyle(this);
            this.bStyleRepBlock = new BStyle(this);
            this.bStyleRepRestore = new BStyle(this);
            this.bStyleRepRepair = new BStyle(this);
            this.bStyleRepSync = new BStyle(this);

            this.bStyleOffLine = new BStyle(this);
            this.bStyleOnline = new BStyle(this);
            this.bStyleSemiOnline = new BStyle(this);

            this.bStyleRetardSnd.Image = LoadPack.GetImage("RepLateOut");
            this.bStyleRetardRec.Image = LoadPack.GetImage("RepLateIn");
            this.bStyleRepBlock.Image = LoadPack.GetImage("RepBlocked");
            this.bStyleRepRestore.Image = LoadPack.GetImage("RepRestore");
            this.bStyleRepRepair.Image = LoadPack.GetImage("RepReview");
            this.bStyleRepSync.Image = LoadPack.GetImage("RepSync");

            this.bStyleOffLine.Image = LoadPack.GetImage("drpl_off");
            this.bStyleOnline.Image = LoadPack.GetImage("drpl_onc");
            this.bStyleSemiOnline.Image = LoadPack.GetImage("drpl_on");

            this.bColumnHeaderIconSync = new BColumnHeader();
            this.bColumnHeaderIconRepair = new BColumnHeader();
            this.bColumnHeaderIconBlocked = new BColumnHeader();
            this.bColumnHeaderIconRestore = new BColumnHeader();
            this.bColumnHeaderIconOnLive = new BColumnHeader();

            // Sets the icon column widths now; the same handler is attached to EventResizeColonne
            // at the end of the constructor so the widths are put back after each column resize.
            this.RepBrowseMem_EventResizeColonne(this, new EventArgs());

            // Disables the first child control of each icon column header.
            this.bColumnHeaderIconSync.Control.Controls[0].Enabled = false;
            this.bColumnHeaderIconRepair.Control.Controls[0].Enabled = false;
            this.bColumnHeaderIconBlocked.Control.Controls[0].Enabled = false;
            this.bColumnHeaderIconRestore.Control.Controls[0].Enabled = false;
            this.bColumnHeaderIconOnLive.Control.Controls[0].Enabled = false;

            this.bColumnHeaderRepName.ColForeColor = Color.Black;
            this.bColumnHeaderRepName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderRepName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderRepName.FormatChamp = ((Listes.ColumnCasing)(3));
            this.bColumnHeaderRepName.IconPackImg = null;
            this.bColumnHeaderRepName.ListView = this;
            this.bColumnHeaderRepName.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderRepName.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderRepName.Text = "Nom du service de réplication";
            this.bColumnHeaderRepName.Width = 200;
            this.bColumnHeaderRepName.ImageIndex = 0;

            this.bColumnHeaderRepName.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderRepName.ColForeColor = Color.Black;
            this.bColumnHeaderRepName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderRepName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderRepName.FormatChamp = ((Listes.ColumnCasing)(3));
            this.bColumnHeaderRepName.IconPackImg = null;
            this.bColumnHeaderRepName.ListView = this;
            this.bColumnHeaderRepName.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderRepName.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderRepName.Text = "Nom du service de réplication";
            this.bColumnHeaderRepName.Width = 200;
            this.bColumnHeaderRepName.ImageIndex = 0;

            this.bColumnHeaderHost.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderHost.ColForeColor = Color.Black;
            this.bColumnHeaderHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderHost.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderHost.FormatChamp = ((Listes.ColumnCasing)(1));
            this.bColumnHeaderHost.IconPackImg = null;
            this.bColumnHeaderHost.ListView = this;
            this.bColumnHeaderHost.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderHost.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderHost.Text = "Hôte";
            this.bColumnHeaderHost.Width = 110;

            this.bColumnHeaderPort.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderPort.ColForeColor = Color.Black;
            this.bColumnHeaderPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderPort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderPort.IconPackImg = null;
            this.bColumnHeaderPort.ListView = this;
            this.bColumnHeaderPort.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderPort.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderPort.Text = "Port";
            this.bColumnHeaderPort.Width = 50;
            this.bColumnHeaderPort.ColAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.bColumnHeaderParent.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderParent.ColForeColor = Color.Black;
            this.bColumnHeaderParent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderParent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderParent.FormatChamp = ((Listes.ColumnCasing)(1));
            this.bColumnHeaderParent.IconPackImg = null;
            this.bColumnHeaderParent.ListView = this;
            this.bColumnHeaderParent.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderParent.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderParent.Text = "Service de réplication superviseur";
            this.bColumnHeaderParent.Width = 200;

            this.bColumnHeaderMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderMag.ColForeColor = Color.Black;
            this.bColumnHeaderMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderMag.IconPackImg = null;
            this.bColumnHeaderMag.ListView = this;
            this.bColumnHeaderMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderMag.Text = "Magasin géré";
            this.bColumnHeaderMag.Width = 90;

            this.bColumnHeaderLatingPR.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingPR.ColForeColor = Color.Black;
            this.bColumnHeaderLatingPR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingPR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderLatingPR.IconPackImg = null;
            this.bColumnHeaderLatingPR.ListView = this;
            this.bColumnHeaderLatingPR.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderLatingPR.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingPR.Text = "Retard (pr)";
            this.bColumnHeaderLatingPR.Width = 70;
            this.bColumnHeaderLatingPR.FormatChamp = ColumnCasing.ProcString;
            this.bColumnHeaderLatingPR.procStyle = FormatageRetard;

            this.bColumnHeaderLatingAll.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingAll.ColForeColor = Color.Black;
            this.bColumnHeaderLatingAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingAll.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderLatingAll.IconPackImg = null;
            this.bColumnHeaderLatingAll.ListView = this;
            this.bColumnHeaderLatingAll.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderLatingAll.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLatingAll.Text = "Retard (ts)";
            this.bColumnHeaderLatingAll.Width = 70;
            this.bColumnHeaderLatingAll.FormatChamp = ColumnCasing.ProcString;
            this.bColumnHeaderLatingAll.procStyle = FormatageRetard;

            this.bColumnHeaderLastSynchro.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLastSynchro.ColForeColor = Color.Black;
            this.bColumnHeaderLastSynchro.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLastSynchro.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderLastSynchro.IconPackImg = null;
            this.bColumnHeaderLastSynchro.ListView = this;
            this.bColumnHeaderLastSynchro.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderLastSynchro.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bColumnHeaderLastSynchro.Text = "Dernière synchro.";
            this.bColumnHeaderLastSynchro.Width = 70;
            this.bColumnHeaderLastSynchro.FormatChamp = ColumnCasing.ProcString;
            this.bColumnHeaderLastSynchro.procStyle = FormatageRetard;

            // Column order here fixes the position each BListViewModule must take in Ligne.data in
            // RepBrowseMem_AppelLigneParLigne.
            this.Columns.AddRange(new BColumnHeader[] {
            this.bColumnHeaderIconBlocked,
            this.bColumnHeaderIconRepair,
            this.bColumnHeaderIconSync,
            this.bColumnHeaderIconRestore,
            this.bColumnHeaderIconOnLive,
            this.bColumnHeaderRepName,
            this.bColumnHeaderHost,
            this.bColumnHeaderPort,
            this.bColumnHeaderParent,
            this.bColumnHeaderMag,
            this.bColumnHeaderLatingPR,
            this.bColumnHeaderLatingAll,
            this.bColumnHeaderLastSynchro,
            });

            this.StyleCase.Add(this.bStyleRetardSnd);
            this.StyleCase.Add(this.bStyleRetardRec);
            this.StyleCase.Add(this.bStyleRepBlock);
            this.StyleCase.Add(this.bStyleRepRestore);
            this.StyleCase.Add(this.bStyleRepRepair);
            this.StyleCase.Add(this.bStyleRepSync);
            this.StyleCase.Add(this.bStyleOffLine);
            this.StyleCase.Add(this.bStyleOnline);
            this.StyleCase.Add(this.bStyleSemiOnline);

            // The "mag" alias must match the alias used for the magasin table in the SQL of
            // RepBrowseMem_ApresGenerationList and passed to ChampSqlMagasin.
            AutoFormat.ForceFormat(this.bColumnHeaderMag, FormatHeaderType.Magasin, new string[] { "mag" });

            this.MultiSelect = true;

            // Host, port and last synchro columns are built and filled but have Cacher called on
            // them.
            this.bColumnHeaderHost.Cacher();
            this.bColumnHeaderPort.Cacher();
            this.bColumnHeaderLastSynchro.Cacher();

            // Row building and list merging are wired only after all columns and styles exist.
            this.AppelLigneParLigne += new TAppelLigneParLigne(RepBrowseMem_AppelLigneParLigne);

            this.ApresGenerationList += new EventHandler(RepBrowseMem_ApresGenerationList);

            this.EventResizeColonne += new EventHandler(RepBrowseMem_EventResizeColonne);
        }
        MelnoBex.VProgressBar vProgress = null;
        /// <summary>
        /// Keeps the bar the timer drives; its Maximum starts at the current refresh time and is
        /// changed again each time the list reload picks a new interval.
        /// </summary>
        public void SetProgressBar(MelnoBex.VProgressBar pgctl)
        {
            this.vProgress = pgctl;
            this.vProgress.Maximum = this._RefreshTime;
        }
        /// <summary>
        /// Icon columns get fixed widths: 24 for the four action columns, 16 for the online state
        /// column.
        /// </summary>
        private void RepBrowseMem_EventResizeColonne(object sender, EventArgs e)
        {
            this.bColumnHeaderIconSync.Width = 24;
            this.bColumnHeaderIconRepair.Width = 24;
            this.bColumnHeaderIconBlocked.Width = 24;
            this.bColumnHeaderIconRestore.Width = 24;
            this.bColumnHeaderIconOnLive.Width = 16;
        }

        private void vTimer_Tick(object sender, EventArgs e)
        {
            // Seconds since the last refresh; the bar shows it, and the assignment is wrapped in
            // try/catch because the value can go past the bar's Maximum while the form is hidden
            // or a refresh is running.
            TimeSpan ts = DateTime.Now - this._LastRefresh;
            try
            {
                this.vProgress.Value = (int)ts.TotalSeconds;
            }
            catch { }

            // Once the interval is reached the bar goes back to 0; when the form is missing or
            // hidden, _LastRefresh is left as it is, so every following tick tries again until the
            // form is visible.
            if (ts.TotalSeconds >= this._RefreshTime)
            {
                this.vProgress.Value = 0;

                Form findform = this.FindForm();
                if (findform != null && findform.Visible)
                {
                    // Set before the request starts, so the next interval is counted from the
                    // request and not from its completion.
                    this._LastRefresh = DateTime.Now;

                    // QuietTime is set to 30 s and DeactiveLesSaisie to false on the Traitment
                    // before it starts.
                    Traitment traitement = new Traitment();
                    traitement.QuietTime = 30 * 1000;
                    traitement.DeactiveLesSaisie = false;

                    traitement.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, ProgressStats Stats)
                    {
                        // The status request is sent only when a current replication service
                        // exists; the answers arrive later as "GREPSTAT" notices handled by
                        // InterceptRepStatNotice, not as a result of this call.
                        if (SGBDM.Replicateur.CurrentService != null)
                        {
                            SGBDM.Replicateur.Send(Source, "CTRLREP GETREPSSTATUS");
                        }
                    });

                    traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // The list is regenerated whatever Error holds, so it is rebuilt even when
                        // the request failed, using whatever live states are stored at that
                        // moment.
                        this.GeneListe();
                    });

                    traitement.BeginExecute(findform);
                }
            }
        }

        public void OnStart()
        {
            // The notice handler is registered before the first tick so that answers to the first
            // request are not missed.
            SGBDM.Replicateur.InterceptNotice("GREPSTAT", new NetworkNoticeHandler(this.InterceptRepStatNotice));
            this.vTimer.Start();
            // Direct call so the first refresh happens now instead of after one timer interval.
            this.vTimer_Tick(this, EventArgs.Empty);
        }

        public void OnClose()
        {
            vTimer.Stop();
            // Stops the timer first, so no new request is started after the handler has been
            // removed.
            SGBDM.Replicateur.StopInterceptNotice("GREPSTAT", new NetworkNoticeHandler(this.InterceptRepStatNotice));
        }

        /// <summary>
        /// Runs for each "GREPSTAT" notice; NoticeData holds one XML-serialized RepState. Parse
        /// failures and null results are swallowed, so a bad notice leaves the stored states
        /// unchanged, and the method returns false in every case.
        /// </summary>
        private bool InterceptRepStatNotice(TALDABEXClient Client, string NoticeHead, string NoticeData)
        {
            try
            {
                RepState repstat = SerializableXml<RepState>.LoadFromXML(NoticeData.Trim());
                if (repstat != null)
                {
                    //on met a jour le live
                    string id = repstat.ServiceID.Host.Trim().ToLower() + ":" + repstat.ServiceID.Port;
                    // The dictionary is also read by GetLiveState during row building, so both
                    // sides lock on it to keep an insert and a read from overlapping.
                    lock (this._LiveStates)
                    {
                        // Updates the existing LiveState in place when the service is known,
                        // otherwise inserts a new one; both paths stamp the entry with the current
                        // time.
                        if (this._LiveStates.ContainsKey(id))
                        {
                            this._LiveStates[id].Update(repstat);
                        }
                        else
                        {
                            LiveState newlivestate = new LiveState();
                            newlivestate.Update(repstat);
                            this._LiveStates.Add(id, newlivestate);
                        }
                    }

                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Turns a delay in seconds into cell text: -1 (or null values) gives "-", 0 gives an empty
        /// cell, and a positive value gives an approximate duration, e.g. 5400 becomes a TimeSpan
        /// of 1 h 30 min passed to FormatApproxDuration. Values[0] must be a boxed int, since the
        /// cast unboxes it.
        /// </summary>
        private string FormatageRetard(IParamsValues ParamValues, object[] Values)
        {
            int Seconds = -1;
            if (Values != null)
                Seconds = (int)Values[0];

            if (Seconds < 0)
                return "-";
            else if (Seconds == 0)
                return "";
            else
            {
                TimeSpan ts = new TimeSpan(0, 0, Seconds);
                return LoadPack.FormatApproxDuration(ts);
            }
        }

        /// <summary>
        /// Merges the table into this.Liste without recreating it: every entry is first marked not
        /// updated, rows read from the base mark or create entries, and whatever is still unmarked
        /// at the end is removed.
        /// </summary>
        private void RepBrowseMem_ApresGenerationList(object sender, EventArgs e)
        {
            if (this.Liste == null)
                this.Liste = new List<RepBrowseMemData>();

            // Index of the current entries by Id; Dictionary.Add throws on a repeated key, so Ids
            // in Liste must be unique.
            Dictionary<string, RepBrowseMemData> iData = new Dictionary<string, RepBrowseMemData>();
            foreach (RepBrowseMemData tData in this.Liste)
            {
                iData.Add(tData.Id, tData);
                tData.Updated = false;
            }

            // When the connection is down no row is read, every entry stays unmarked and the list
            // ends up empty.
            if (SGBDM.ListeConnexions.Connected)
            {
                string champlistemag = ProcedureFormatage.ChampSqlMagasin("mag");
                // Number of magasin columns appended after the eleven fixed columns; it sizes
                // MagasinDetails so that columns 11 onward are read in order.
                int nbFieldMagFormat = champlistemag.Split(',').Length;
                // Services with quarantaine other than 0 are left out, so they drop from the list
                // on the next reload; the LEFT JOIN keeps services with no matching magasin.
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT rep.no_rep_replicateur, rep.url, rep.port, rep.no_replicateur_maitre, rep.complete_name, rep.action, rep.snd_mark_medium, rep.rcv_mark_medium, rep.snd_mark_all, rep.rcv_mark_all, rep.last_synchro, " + champlistemag + " FROM rep_replicateur AS rep LEFT JOIN magasin AS mag ON (mag.no_magasin = rep.no_magasin) WHERE rep.quarantaine = 0");
                reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    int nbLigne = 0;
                    while (SqlDataResult.DataReader.Read())
                    {
                        nbLigne++;

                        string id = SqlDataResult.DataReader.GetString(0);
                        RepBrowseMemData tData;
                        // Reuses the entry with this Id when it exists, which also fills in a
                        // parent placeholder created earlier in this same read.
                        if (iData.ContainsKey(id))
                        {
                            tData = iData[id];
                        }
                        else
                        {
                            tData = new RepBrowseMemData();
                            tData.Id = id;

                            iData.Add(tData.Id, tData);
                            this.Liste.Add(tData);
                        }

                        tData.Updated = true;
                        tData.Hostname = SqlDataResult.DataReader.GetString(1);
                        tData.Port = Convert.ToUInt16(SqlDataResult.DataReader.GetValue(2));
                        tData.ServiceName = SqlDataResult.DataReader.GetString(4);
                        tData.Actions = (DalvaFen.Constantes.RepActions)SqlDataResult.DataReader.GetInt32(5);
                        // ToLocalTime treats values of unspecified kind as UTC, so the five
                        // timestamps are stored in UTC and shown in local time.
                        tData.MediumSndLT = SqlDataResult.DataReader.GetDateTime(6).ToLocalTime();
                        tData.MediumRcvLT = SqlDataResult.DataReader.GetDateTime(7).ToLocalTime();
                        tData.AllSndLT = SqlDataResult.DataReader.GetDateTime(8).ToLocalTime();
                        tData.AllRcvLT = SqlDataResult.DataReader.GetDateTime(9).ToLocalTime();
                        tData.LastSynchro = SqlDataResult.DataReader.GetDateTime(10).ToLocalTime();

                        int ichamp = 11;
                        object[] mr = new object[nbFieldMagFormat];
                        for (int i = 0; i < mr.Length; i++)
                            mr[i] = SqlDataResult.DataReader.GetValue(ichamp++);
                        tData.MagasinDetails = mr;

                        // Column 3 holds the parent id; a parent not yet seen gets a placeholder
                        // with only its Id, marked updated so it survives the cleanup below, and
                        // it is completed if its own row comes later in the read.
                        string parentid = SqlDataResult.DataReader.GetString(3);
                        if (parentid == null)
                        {
                            tData.Parent = null;
                        }
                        else
                        {
                            if (iData.ContainsKey(parentid))
                            {
                                tData.Parent = iData[parentid];
                            }
                            else
                            {
                                tData.Parent = new RepBrowseMemData();
                                tData.Parent.Id = parentid;
                                tData.Parent.Updated = true;

                                iData.Add(tData.Parent.Id, tData.Parent);
                                this.Liste.Add(tData.Parent);
                            }
                        }
                    }

                    // Interval chosen from the row count: up to 10 rows gives 15 s, 11 to 50 gives
                    // 30 s, more than 50 gives 60 s; e.g. 25 rows gives 30 s.
                    this._RefreshTime = 15;
                    if (nbLigne > 10)
                        this._RefreshTime = 30;
                    if (nbLigne > 50)
                        this._RefreshTime = 60;

                    this.vProgress.Maximum = this._RefreshTime;
                });

                reader.Execute();
            }

            // Entries are collected first and removed afterwards, because removing from Liste
            // while enumerating it would throw.
            List<RepBrowseMemData> toremove = null;
            foreach (RepBrowseMemData tData in Liste)
            {
                RepBrowseMemData _tData = tData;
                if (!tData.Updated)
                {
                    if (toremove == null)
                        toremove = new List<RepBrowseMemData>();
                    toremove.Add(_tData);
                }
            }

            if (toremove != null)
            {
                foreach (RepBrowseMemData tData in toremove)
                {
                    this.Liste.Remove(tData);
                }
            }
        }

        /// <summary>
        /// Returns the stored state only while it is recent: with a 30 s interval, a state received
        /// more than 60 s ago is treated as missing, and the row then shows as disconnected.
        /// </summary>
        private RepState GetLiveState(string id)
        {
            lock (this._LiveStates)
            {
                if (this._LiveStates.ContainsKey(id))
                {
                    LiveState state = this._LiveStates[id];
                    if ((DateTime.Now - state.UpdateDate).TotalSeconds < this._RefreshTime + 30)
                        return state.State;
                }
            }

            return null;
        }

        /// <summary>
        /// Delay past a one-hour margin, in seconds: for a mark at 10:00 and a current time of
        /// 11:30 the limit is 11:00 and the result is 1800; any mark within the last hour gives 0.
        /// </summary>
        private int FormatRetard(DateTime DT)
        {
            DateTime DTU = DT.AddSeconds(3600);
            if (DTU < DateTime.Now)
            {
                return (int)(DateTime.Now - DTU).TotalSeconds;
            }
            else
                return 0;
        }

        /// <summary>
        /// Builds one delay cell: a service without a parent gets -1 (shown as "-"); otherwise a
        /// send delay wins with Apparence 2, a receive delay is checked only when there is no send
        /// delay and gets Apparence 3, and 0 means neither mark is late.
        /// </summary>
        private BListViewModule FormatRetard(RepBrowseMemData DonneeDansListe, DateTime DT_SND, DateTime DT_RCV)
        {
            BListViewModule niMediumSndRetard = new BListViewModule();
            if (DonneeDansListe.Parent == null)
            {
                niMediumSndRetard.donnee = new object[] { -1 };
            }
            else
            {
                int value_seconds = FormatRetard(DT_SND);
                if (value_seconds > 0)
                {
                    niMediumSndRetard.Apparence = 2;
                }
                else
                {
                    value_seconds = FormatRetard(DT_RCV);
                    if (value_seconds > 0)
                        niMediumSndRetard.Apparence = 3;
                }

                niMediumSndRetard.donnee = new object[] { value_seconds };
            }

            return niMediumSndRetard;
        }

        /// <summary>
        /// Cell for one action flag: when any bit of Action is set in Data.Actions the cell gets
        /// the given Apparence and the enum description of Action as text, otherwise it stays
        /// empty.
        /// </summary>
        private BListViewModule Iconize(RepBrowseMemData Data, int Style, DalvaFen.Constantes.RepActions Action)
        {
            BListViewModule LVM = new BListViewModule("");
            if ((Data.Actions & Action) > 0)
            {
                LVM.Apparence = Style;
                LVM.Donnee = EnumDescription.ReturnDescription(Action);
            }

            return LVM;
        }

        /// <summary>
        /// Builds the cells of one row; each position in Ligne.data matches the column at the same
        /// position in the AddRange list of the constructor, and two more modules with the Id and
        /// "0" follow the thirteen column values.
        /// </summary>
        private void RepBrowseMem_AppelLigneParLigne(List<RepBrowseMemData> Liste, RepBrowseMemData DonneeDansListe, BListViewItem Ligne)
        {
            if (DonneeDansListe != null)
            {
                string parentname = "";
                if (DonneeDansListe.Parent != null)
                    parentname = DonneeDansListe.Parent.CompleteName;

                // Seconds since the last synchronization, or -1 for a service without a parent, so
                // FormatageRetard shows "-" for it.
                int value_seconds = -1;
                if (DonneeDansListe.Parent != null)
                    value_seconds = (int)(DateTime.Now - DonneeDansListe.LastSynchro).TotalSeconds;

                BListViewModule niControl = new BListViewModule("");
                // Same key format as InterceptRepStatNotice, so a list row finds the live state
                // sent by its own service.
                string id = DonneeDansListe.Hostname.Trim().ToLower() + ":" + DonneeDansListe.Port.ToString();
                RepState state = GetLiveState(id);
                // No recent state shows as disconnected (Apparence 8); a state with a download of
                // the base or binary update from the parent uses Apparence 10, and any other state
                // shows as online (Apparence 9).
                if (state == null)
                {
                    niControl.Apparence = 8;
                    niControl.Donnee = LoadPack.Translate("Déconnecté");
                }
                else
                {
                    if (state.ActionInProgress == RepState.SpecialAction.UpdatingBaseFromParent)
                    {
                        niControl.Apparence = 10;
                        niControl.Donnee = LoadPack.Translate("Téléchargement de la base de données");
                    }
                    else if (state.ActionInProgress == RepState.SpecialAction.UpdatingSoftFromParent)
                    {
                        niControl.Apparence = 10;
                        niControl.Donnee = LoadPack.Translate("Mise à jour binaire en cours");
                    }
                    else
                    {
                        niControl.Apparence = 9;
                        niControl.Donnee = LoadPack.Translate("En ligne");
                    }
                }

                Ligne.data = new BListViewModule[]
                {
                    this.Iconize(DonneeDansListe, 4, DalvaFen.Constantes.RepActions.Verification),
                    this.Iconize(DonneeDansListe, 6, DalvaFen.Constantes.RepActions.Reparation),
                    this.Iconize(DonneeDansListe, 7, DalvaFen.Constantes.RepActions.ReplaceAll),
                    this.Iconize(DonneeDansListe, 5, DalvaFen.Constantes.RepActions.SyncSituation | DalvaFen.Constantes.RepActions.BlockSituation),
                    niControl,
                    new BListViewModule(DonneeDansListe.CompleteName),
                    new BListViewModule(DonneeDansListe.Hostname),
                    new BListViewModule(Convert.ToString(DonneeDansListe.Port)),
                    new BListViewModule(parentname),
                    new BListViewModule(DonneeDansListe.MagasinDetails),
                    FormatRetard(DonneeDansListe, DonneeDansListe.MediumSndLT, DonneeDansListe.MediumRcvLT),
                    FormatRetard(DonneeDansListe, DonneeDansListe.AllSndLT, DonneeDansListe.AllRcvLT),
                    new BListViewModule(new object[]{value_seconds}),
                    new BListViewModule(DonneeDansListe.Id),
                    new BListViewModule("0"),
                };

                // The row keeps the data entry it was built from in Tag.
                Ligne.Tag = DonneeDansListe;
            }
        }
    }
}
