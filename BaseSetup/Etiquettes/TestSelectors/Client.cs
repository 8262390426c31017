/*
 * Offers a test client for preview. InitExample preselects the highest member number in the member
 * picker, or disables it when there is none. Each validation in the picker copies the chosen
 * number into No_Test and raises ExampleChanged. GoExample runs that validation from code, without
 * any further SQL lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using TemplateObjet;
using DesignProgress;
using LienSGBDM;
using RepGestionSQL;

using MelnoBex;

namespace BaseSetup.Etiquettes.TestSelectors
{
    public partial class Client : VUserControl, ITestSelector
    {
        private string _no_membre = "";
        public string No_Test
        {
            get { return _no_membre; }
        }

        private ExampleChangedEventHandler exampleChanged    = null;
        public event   ExampleChangedEventHandler ExampleChanged
        {
            // Compare-and-swap retry loop, as in the article selector: the combined delegate is
            // stored only if no other thread changed the field in the meantime.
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

        public Client()
        {
            InitializeComponent();
        }

        public void GoExample()
        {
            this.avRechFile1_DataValidated(this.avRechFile1, EventArgs.Empty);
        }

        /// <summary>
        /// noMembre starts at "0", so a read that returns no row disables the picker just like an
        /// empty membre table. The query runs synchronously and the control is updated through
        /// Invoke on the UI thread.
        /// </summary>
        public void InitExample(ProgressTraitment Source)
        {
            string noMembre = "0";
            SQLDirectReader dr = new SQLDirectReader(SGBDM.ListeConnexions,
                "SELECT COALESCE(MAX(no_membre), 0) FROM membre");
            dr.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read()) 
                    noMembre = SqlDataResult.DataReader.GetString(0);
            };
            dr.Execute(Source);

            Invoke(new ThreadStart(delegate()
            {
                if (noMembre == "0")
                {
                    this.avRechFile1.Enabled = false;
                }
                else this.avRechFile1.Choix = noMembre;

            }));
        }
        
        /// <summary>
        /// Takes Choix as is, empty or not, and notifies subscribers with this control as argument.
        /// </summary>
        private void avRechFile1_DataValidated(object sender, EventArgs e)
        {
            this._no_membre = this.avRechFile1.Choix;
            if (this.exampleChanged != null) this.exampleChanged(this);
        }
    }
}
