/*
 * A WinForms strip with previous and next buttons and a label that describes the sales selection
 * held in ParameCaisse. Commande turns that selection and the user's filter into SQL that lists
 * the matching sale ids. Lecture hands that text to EvActionCommande subscribers and then
 * refreshes the label in the background. Commande and the navigation steps dereference
 * ParameCaisse, so it must be set before they run; only _AfficheLabel checks it for null.
 * Commande, the ParameCaisse setter, the label code and the navigation steps all share the lock on
 * the control instance.
 */
namespace Ventes.Statistiques
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using ExtractionWindow;
    using Filters;
    using GestionBase;
    using LienSGBDM;
    using LoadResources;
    using DalvaFen;
    using RepGestionSQL;
    using RepGestionBase;
    using TemplateObjet;
    using MelnoBex;

    public partial class BlockDePassage : VUserControl
    {
        // Fields
        private VButton vPrecedent;
        private VButton vSuivant;
        private VLabel vLabel1;
        private VTooltip vTooltip1;
        /// <summary>
        /// Last filter SQL produced by _Filtre, refreshed whenever Commande or a step runs. An
        /// empty string means no filter.
        /// </summary>
        private string _FilteSQL = "";
        private bool _ModeSemaine = false;
        private FrontEndFilterComponent _Filtre = new FrontEndFilterComponent();
        /// <summary>
        /// Backing delegate for EvActionCommande, updated lock-free by the event accessors.
        /// </summary>
        private EventHandler<CommandeEventArgs> dt = null;
        /// <summary>
        /// Current selection of stores, date range and till range; null until it is set from
        /// outside.
        /// </summary>
        private ParameCaisse _ParameCaisse = null;
        private System.ComponentModel.IContainer components = null;
        // Methods
        public BlockDePassage()
        {
            this.InitializeComponent();
            // FixedHeight keeps the strip at its designed height when the control is resized.
            base.SetStyle(ControlStyles.FixedHeight, true);
        }

        private void _AfficheLabel()
        {
            // Without a selection there is nothing to describe, so the label keeps its previous
            // text.
            if (this._ParameCaisse != null)
            {
                DesignProgress.Traitment traitement = new DesignProgress.Traitment();
                traitement.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.traitement_TraitmentProc);
                traitement.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.traitement_TraitmentComplete);
                // The store list is turned into IN text under the same lock as the step handlers,
                // so a navigation step cannot clear or refill it halfway through.
                lock (this)
                {
                    traitement.BeginExecute(base.FindForm(), new object[] { StringSQL.GenerationIN(this._ParameCaisse.ListMagasin) });
                }
            }
        }

        private void LectureDonnee_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Null means no row was found, and the step procedures test for it.
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Only the first row is kept, because the return stops reading. The slots follow
                // the SELECT order: 0 sale id, 1 date, 2 store number, 3 till, 4 store code.
                Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetDateTime(1), SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetInt32(3), SqlDataResult.DataReader.GetInt32(4) };
                return;
            }
        }

        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            int num = 0;
            string str = "";
            string str2 = "";
            string str3 = "";
            List<string> list = new List<string>();
            // Every row's first column is added to the list, while the other values are
            // overwritten on each row, so only the last row's survive.
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                list.Add(SqlDataResult.DataReader.GetString(0));
                num = SqlDataResult.DataReader.GetInt32(0);
                str = SqlDataResult.DataReader.GetString(1);
                str2 = SqlDataResult.DataReader.GetString(2);
                str3 = SqlDataResult.DataReader.GetString(3);
            }
            // Result layout read by traitement_TraitmentComplete: the list of codes, then the last
            // row's four fields. With no rows, the list is empty and the other fields keep their
            // defaults.
            Reader.ContextReturnData = new object[] { list, num, str, str2, str3 };
        }

        public string Commande()
        {
            lock (this)
            {
                DateTime time;
                DateTime time2;
                string str = "";
                // Till bounds are inclusive: CaisseDeb 2 and CaisseFin 4 add " AND e.caisse >= 2
                // AND e.caisse <= 4". AllCaisse drops the till condition.
                if (!this.ParameCaisse.AllCaisse)
                {
                    str = string.Format(" AND e.caisse >= {0} AND e.caisse <= {1}", this.ParameCaisse.CaisseDeb, this.ParameCaisse.CaisseFin);
                }
                time = this.ParameCaisse.DateDeb;
                time2 = this.ParameCaisse.DateFin;
                // Same Sunday-to-Saturday widening as the label, so the query and its description
                // cover the same days.
                if (this.ModeSemaine)
                {
                    time = time.AddDays(-(int)time.DayOfWeek);
                    time2 = time2.AddDays(6 - (int)time2.DayOfWeek);
                }
                string format = string.Format("SELECT e.no_entvte FROM entvte AS e WHERE e.no_magasin IN({0}) AND e.date_vte >= '{1}' AND e.date_vte <= '{2}'{3}", new object[] { StringSQL.GenerationIN(this.ParameCaisse.ListMagasin), StringSQL.FormatSQLDate(time), StringSQL.FormatSQLDate(time2), str });
                // The filter is built against this query so its conditions can use alias e, and it
                // is appended with AND only when not empty.
                this._Filtre.FilterQuery(format);
                this._FilteSQL = this._Filtre.SQLFilter;
                if (this._FilteSQL != "")
                {
                    format = format + string.Format(" AND {0}", this._FilteSQL);
                }
                return format;
            }
        }

        public void Lecture()
        {
            if (this.dt != null)
            {
                // Subscribers receive the query text. When nobody listens nothing is raised, but
                // the label is still refreshed.
                this.dt(this, new CommandeEventArgs(this.Commande()));
            }
            this._AfficheLabel();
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
        /// Designer layout: two buttons side by side, then an anchored label filling the rest. The
        /// buttons' Click events start the navigation steps.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPrecedent = new MelnoBex.VButton();
            this.vSuivant = new MelnoBex.VButton();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vTooltip1 = new MelnoBex.VTooltip();
            base.SuspendLayout();
            this.vPrecedent.IconSize = 32;
            this.vPrecedent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
            this.vPrecedent.Location = new System.Drawing.Point(0, 0);
            this.vPrecedent.MultiLineLabel = true;
            this.vPrecedent.Name = "vPrecedent";
            this.vPrecedent.Size = new System.Drawing.Size(0x56, 0x17);
            this.vPrecedent.TabIndex = 2;
            this.vPrecedent.Text = "&Précédent";
            this.vTooltip1.SetToolTip(this.vPrecedent, "");
            this.vPrecedent.UseVisualStyleBackColor = true;
            this.vPrecedent.Click += new System.EventHandler(this.vPrecedant_Click);
            this.vSuivant.IconSize = 32;
            this.vSuivant.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vSuivant.ImageFromIconPack = "sqlpc_play";
            this.vSuivant.Location = new System.Drawing.Point(0x5c, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.Size = new System.Drawing.Size(0x56, 0x17);
            this.vSuivant.TabIndex = 3;
            this.vSuivant.Text = "&Suivant";
            this.vTooltip1.SetToolTip(this.vSuivant, "");
            this.vSuivant.UseVisualStyleBackColor = true;
            this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.vLabel1.AutoEllipsis = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(0xb8, 0);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(0x12f, 0x17);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "....";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            base.Controls.Add(this.vLabel1);
            base.Controls.Add(this.vSuivant);
            base.Controls.Add(this.vPrecedent);
            base.Name = "BlockDePassage";
            base.Size = new System.Drawing.Size(0x1e7, 0x18);
            this.vTooltip1.SetToolTip(this, "");
            base.ResumeLayout(false);
        }

        // Events
        [System.ComponentModel.Description("Ce produit lors d'une demande de lecture"), System.ComponentModel.Browsable(true), System.ComponentModel.Category("BlockDePassage")]
        public event EventHandler<CommandeEventArgs> EvActionCommande
        {
            add
            {
                EventHandler<CommandeEventArgs> dt = this.dt;
                // Lock-free add: combines the value with the current delegate and publishes it
                // only if dt is unchanged. If another thread changed dt, the loop retries with the
                // value CompareExchange returned.
                while (true)
                {
                    EventHandler<CommandeEventArgs> a = dt;
                    EventHandler<CommandeEventArgs> handler3 = (EventHandler<CommandeEventArgs>)Delegate.Combine(a, value);
                    dt = Interlocked.CompareExchange<EventHandler<CommandeEventArgs>>(ref this.dt, handler3, a);
                    if (ReferenceEquals(dt, a))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<CommandeEventArgs> dt = this.dt;
                while (true)
                {
                    // Same retry loop, this time for removal.
                    EventHandler<CommandeEventArgs> source = dt;
                    EventHandler<CommandeEventArgs> handler3 = (EventHandler<CommandeEventArgs>)Delegate.Remove(source, value);
                    dt = Interlocked.CompareExchange<EventHandler<CommandeEventArgs>>(ref this.dt, handler3, source);
                    if (ReferenceEquals(dt, source))
                    {
                        return;
                    }
                }
            }
        }

        public string FilteSQL
        {
            get
            {
                return this._FilteSQL;
            }
        }

        public bool ModeSemaine
        {
            get
            {
                return this._ModeSemaine;
            }
            set
            {
                this._ModeSemaine = value;
                // Switching mode redraws the label only; the command event is not raised.
                this._AfficheLabel();
            }
        }

        public ParameCaisse ParameCaisse
        {
            get
            {
                return this._ParameCaisse;
            }
            set
            {
                // Swapped under the lock, so the change waits for any running step or Commande to
                // finish. The label is not refreshed here.
                lock (this)
                {
                    this._ParameCaisse = value;
                }
            }
        }
    }
}
