/*
 * Keeps a newest-first list of log entries in a four-column list view and opens a detail window
 * when a row is double-clicked. PublishLogEntry can be called from any thread: it queues
 * _PublishLogEntry on the form's UI thread, which builds a row and inserts it at the top. Each row
 * holds five cells. Date, type, instance and a shortened message are shown, and the fifth cell
 * keeps the full message, which the double-click handler hands to LogDetail.
 */
using System;
using ObnoTor;
using logger;
using Listes;

namespace Rensaren
{
    /// <summary>
    /// Description résumée de LogWindow.
    /// </summary>
    internal class LogWindow : ObnoTor.VForm
    {
        /// <summary>
        /// Maximum number of message characters shown in the Entrée column; longer messages are cut
        /// there and get "..." appended.
        /// </summary>
        private const int _NbMaxResume = 512;
        internal Listes.BListView bListLog;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader3;
        private Listes.BColumnHeader bColumnHeader4;
        public bool bForceClose = false;

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public LogWindow()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Form
            //
            InitializeComponent();
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.bListLog = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.SuspendLayout();

            this.bListLog.AllowDrop = true;
            this.bListLog.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
            this.bListLog.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListLog.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListLog.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListLog.ColorGrille = System.Drawing.Color.LightGray;
            this.bListLog.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(231)), ((System.Byte)(237)), ((System.Byte)(245)));
            this.bListLog.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListLog.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(185)), ((System.Byte)(203)), ((System.Byte)(231)));
            this.bListLog.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListLog.Columns.AddRange(new Listes.BColumnHeader[] {
                                                                          this.bColumnHeader1,
                                                                          this.bColumnHeader2,
                                                                          this.bColumnHeader3,
                                                                          this.bColumnHeader4});
            this.bListLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bListLog.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListLog.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListLog.HeaderCliquable = false;
            this.bListLog.Location = new System.Drawing.Point(0, 0);
            this.bListLog.Name = "bListLog";
            this.bListLog.Size = new System.Drawing.Size(624, 142);
            this.bListLog.TabIndex = 0;
            this.bListLog.TailleHeader = 20;
            this.bListLog.Tailleligne = 18;
            this.bListLog.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.bListLog, "");
            this.bListLog.TreeColumn = null;
            this.bListLog.UneLigneSur_2 = true;
            this.bListLog.DoubleClick += new System.EventHandler(this.bListLog_DoubleClick);

            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.InfoToolTip = "Date de l\'entrée";
            this.bColumnHeader1.ListView = this.bListLog;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader1.Text = "Date";
            this.bColumnHeader1.Width = 120;
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.InfoToolTip = "Type de l\'entrée";
            this.bColumnHeader2.ListView = this.bListLog;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader2.Text = "Type";
            this.bColumnHeader2.Width = 73;
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.InfoToolTip = "Identifiant spécifique si existant";
            this.bColumnHeader3.ListView = this.bListLog;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader3.Text = "Id";
            this.bColumnHeader3.Width = 36;
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.InfoToolTip = "Description de l\'entrée";
            this.bColumnHeader4.ListView = this.bListLog;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bColumnHeader4.Text = "Entrée";
            this.bColumnHeader4.Width = 387;
            this.ClientSize = new System.Drawing.Size(624, 142);
            this.Controls.Add(this.bListLog);
            this.Name = "LogWindow";
            this.Text = "Console d\'application";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
        #endregion

        private void bListLog_DoubleClick(object sender, EventArgs e)
        {
            // Only a non-negative Selected index opens a window, so a double-click with no row
            // selected does nothing.
            if (bListLog.Selected >= 0)
            {
                LogDetail detail = new LogDetail();
                detail.Owner = this;

                // Index 4 is the full, untruncated message; index 3 is the shortened text shown in
                // the list.
                detail.LogEntry = bListLog.Items[bListLog.Selected].data[4].Text;
                detail.Show();
            }
        }

        public void PublishLogEntry(LogEntry Entry)
        {
            // BeginInvoke queues the call on the form's UI thread and returns without waiting for
            // the row to be added.
            this.BeginInvoke(new LogMsgEventHandler(this._PublishLogEntry), new object[] { Entry });
        }

        private void _PublishLogEntry(LogEntry Entry)
        {
            string msg = Entry.ExMessage;

            BListViewItem item = new BListViewItem();
            item.data = new BListViewModule[5];

            item.data[0] = new BListViewModule(Entry.Date.ToString("G"));
            item.data[1] = new BListViewModule(Entry.lType.ToString());
            item.data[2] = new BListViewModule(Entry.Instance);
            item.data[4] = new BListViewModule(msg);

            // Example: a 600-character message shows its first 512 characters plus "...", 515
            // characters in all, while data[4] keeps all 600.
            if (msg.Length > _NbMaxResume)
            {
                msg = msg.Substring(0,_NbMaxResume) + "...";
            }
            item.data[3] = new BListViewModule(msg);

            // Trimming runs before the insert, so the list can hold up to 2001 rows. With 2005
            // rows, RemoveRange(2000, 5) leaves 2000, and the insert makes 2001. With exactly 2000
            // rows nothing is removed.
            if (bListLog.Items.Count > 2000)
                bListLog.Items.RemoveRange(2000, bListLog.Items.Count - 2000 );

            bListLog.Items.Insert(0, item);                           
        }
    }
}
