/*
 * Offers a test article for label preview. The user picks a model (critmod) and then a size, and
 * the article number behind that size becomes No_Test. InitExample preselects the highest model
 * number. Validating the model starts an asynchronous SQL read that fills the size combo, and
 * choosing a size stores the article and raises ExampleChanged. GoExample replays the validation
 * so the chain can be started from code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using DesignProgress;
using LienSGBDM;
using RepGestionSQL;

using MelnoBex;

namespace BaseSetup.Etiquettes.TestSelectors
{
    public partial class Article : VUserControl, ITestSelector
    {        
        private string _no_article = "";        
        /// <summary>
        /// Empty until a size is selected in the combo, and keeps its last value when a newly
        /// validated model yields no rows.
        /// </summary>
        public string No_Test        
        {
            get { return _no_article; }
        }

        private ExampleChangedEventHandler exampleChanged    = null;
        public event   ExampleChangedEventHandler ExampleChanged
        {
            // Subscribes without a lock: it combines the handler into a snapshot and swaps it in
            // only if the field still holds that snapshot, otherwise it retries with the newer
            // value, so concurrent add and remove calls lose no handler.
            add
            {
                ExampleChangedEventHandler _comp;
                ExampleChangedEventHandler _current = this.exampleChanged;
                do
                {
                    _comp = _current;
                    ExampleChangedEventHandler _new = (ExampleChangedEventHandler)System.Delegate.Combine(_comp, value);
                    _current = System.Threading.Interlocked.CompareExchange(ref this.exampleChanged, _new, _comp);
                }
                while ((object)_current != (object)_comp);
            }
            // Same compare-and-swap retry as add, using Delegate.Remove instead of Combine.
            remove
            {
                ExampleChangedEventHandler _comp;
                ExampleChangedEventHandler _current = this.exampleChanged;
                do
                {
                    _comp = _current;
                    ExampleChangedEventHandler _new = (ExampleChangedEventHandler)System.Delegate.Remove(_comp, value);
                    _current = System.Threading.Interlocked.CompareExchange(ref this.exampleChanged, _new, _comp);
                }
                while ((object)_current != (object)_comp);
            }
        }

        public Article()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Runs the validation handler as if the user had confirmed the current model, which
        /// reloads the sizes.
        /// </summary>
        public void GoExample()
        {
            this.avCritmod1_DataValidated(this.avCritmod1, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the highest model number synchronously under the caller's progress traitment, then
        /// applies it on the UI thread through Invoke. COALESCE turns an empty critmod table into
        /// "0", which disables both selectors; any other value becomes the preselected model. If no
        /// row is read, noCritmod stays empty and Choix is set to "".
        /// </summary>
        public void InitExample(ProgressTraitment Source)
        {
            string noCritmod = "";
            SQLDirectReader dr = new SQLDirectReader(SGBDM.ListeConnexions,
                "SELECT COALESCE(MAX(no_critmod), 0) FROM critmod");
            dr.DatasTraitment += delegate(
                SQLDirectReader Reader,
                SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read()) noCritmod = SqlDataResult.DataReader.GetString(0);
            };
            dr.Execute(Source);

            Invoke(new ThreadStart(delegate()
            {
                if (noCritmod == "0")
                {
                    this.avCritmod1.Enabled = false;
                    this.vComboBox1.Enabled = false;
                }
                else this.avCritmod1.Choix = noCritmod;
            }));
        }

        private void avCritmod1_DataValidated(object sender, EventArgs e)
        {
            // Lecture dans la SQL                                                                
            if (this.avCritmod1.Choix != "")
            {
                // Lists every article of the chosen model with its size label. The left join keeps
                // articles without a size, whose label comes back null. Single quotes in the
                // choice are doubled before formatting.
                SQLReader reader_critmod = new SQLReader(string.Format(
                    "SELECT no_article, l.libelle FROM article AS a LEFT JOIN libtaille AS l ON (l.no_libtaille = a.no_libtaille) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) WHERE c.no_critmod = '{0}'",
                    (this.avCritmod1.Choix ?? "").Replace("'", "''")));

                reader_critmod.DatasReady += new SQLReader.DataReadyEventHandler(crit_reader_DatasReady);
                // Returns immediately, and crit_reader_DatasReady receives the rows.
                reader_critmod.BeginExecute(this.FindForm());
            }
        }
        /// <summary>
        /// Rebuilds the combo with one entry per distinct size label, keeping the first article
        /// read for each. Example: rows (A1,"m"), (A2,"m"), (A3,null) give two items, "M" for A1
        /// and "" for A3. Keys are compared before ToUpper, so "m" and "M" would both appear.
        /// </summary>
        private void crit_reader_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            try
            {
                this.vComboBox1.SuspendLayout();
                this.vComboBox1.Items.Clear();
                var libtailles = new Dictionary<string, bool>();
                while (SqlDataResult.DataReader.Read())
                {
                    // Lets the reader stop between rows when the read is cancelled.
                    Reader.CancelCheck();
                    string libtaille = SqlDataResult.DataReader.IsDBNull(1) ? "" : SqlDataResult.DataReader.GetString(1);
                    if (!libtailles.ContainsKey(libtaille))
                    {
                        ComboArticle ci = new ComboArticle();
                        ci.no_article = SqlDataResult.DataReader.GetString(0);
                        ci.taille = libtaille.ToUpper();
                        this.vComboBox1.Items.Add(ci);
                        libtailles.Add(libtaille, true);
                    }
                }
            }
            finally
            {
                this.vComboBox1.ResumeLayout();
                // Selecting the first entry triggers vComboBox1_SelectedIndexChanged, which
                // publishes that article; with no rows nothing is selected.
                if (this.vComboBox1.Items.Count > 0) this.vComboBox1.SelectedIndex = 0;
            }
        }
        private class ComboArticle
        {
            public string no_article;
            public string taille;
            /// <summary>
            /// The combo displays items by ToString, so only the uppercased size is shown.
            /// </summary>
            public override string ToString()
            {
                return this.taille;
            }
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check skips the case where the combo has no selection.
            if (this.vComboBox1.SelectedItem != null)
            {
                this._no_article = ((ComboArticle)this.vComboBox1.SelectedItem).no_article;
                if (this.exampleChanged != null) this.exampleChanged(this);
            }
        }
    }
}
