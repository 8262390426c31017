/*
 * Lets the user choose a collection and ranges of bon numbers for a cron task. Validating a
 * collection starts an asynchronous SQL query for that collection's bon codes, newest first, which
 * fills two labels: the newest code overall and the newest one belonging to the current site.
 * GetSelection and SetSelection convert between the selector's Int64 ranges and
 * CronArgsBon.PlageBon string ranges. DataChange is forwarded from the range selector and also
 * raised after each collection validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelnoBex;
using Parametre;
using RepGestionSQL;
using LienSGBDM;
using AvTextBox;
using AvControl;
using RepMetier;
using LoadResources;
using ObnoTor;
using DalvaFen;
using RepGestionBase.Utilitaire.TacheCron;

namespace CronDesigner.LocalControls
{
    public partial class UIBonSelecteur : VUserControl
    {
        [Description("Type de bon")]
        [Category("Comportement")]
        public TypeBon TypeBon
        {
            get { return _typeBon; }
            set
            {
                // Only the range selector is updated here; the labels are re-queried for the new
                // type at the next collection validation.
                _typeBon = value;
                avBonsSelect1.TypeBon = value;
            }
        }

        [Category("Comportement")]
        [Description("Changement de valeurs")]
        public event EventHandler DataChange;

        public string NoCollection
        {
            get { return avRechFile1.Choix; }
            set
            {
                // Null or empty values are ignored; before the control sits on a form, the value
                // is held in planCollection until Load applies it.
                if (value != "" && value != null)
                    if (this.FindForm() == null)
                        planCollection = value;
                    else
                        avRechFile1.Choix = value;
            }
        }

        private string planCollection = "";
        private TypeBon _typeBon = TypeBon.Commande;

        public UIBonSelecteur()
        {
            InitializeComponent();
        }

        private void ReadCollectionMax_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            try
            {
                this.SuspendLayout();
                // Both labels start with the translated "(Aucun bon)" text and keep it when the
                // query returns no row, or no row for this site.
                string s = LoadPack.Translate("(Aucun bon)");
                vLabelAllSites.Text = s;
                vLabelThisSite.Text = s;
                bool first = true;
                // Rows arrive newest first, so the first row gives the overall latest bon; reading
                // continues only until a row from this site is found.
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    if (first)
                    {
                        vLabelAllSites.Text = ProcedureFormatage.PCode(Parametre.CurrentUser.Params, SqlDataResult.DataReader.GetInt64(0));
                        first = false;
                    }

                    Int64 noBon = SqlDataResult.DataReader.GetInt64(0);
                    // The low 14 bits of the code are compared with the current service's NUR; for
                    // example 16385 & 0x3fff gives 1.
                    if ((noBon & 0x3fff) == LienSGBDM.SGBDM.Replicateur.CurrentService.NUR)
                    {
                        vLabelThisSite.Text = ProcedureFormatage.PCode(Parametre.CurrentUser.Params, noBon);
                        break;
                    }
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void UIBonSelecteur_Load(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
            {
                // A collection set before loading takes priority over the user's default
                // collection.
                if (planCollection != "")
                    avRechFile1.Choix = planCollection;
                else
                    avRechFile1.Choix = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;

                // Called directly so the labels and range selector are filled on load without
                // waiting for user input.
                avRechFile1_DataValidated(avRechFile1, EventArgs.Empty);
            }
        }

        public CronArgsBon.PlageBon[] GetSelection()
        {
            List<CronArgsBon.PlageBon> Cronplages = new List<CronArgsBon.PlageBon>();
            foreach (AvBonsSelect.Plage plage in avBonsSelect1.GetSelection())
            {
                Cronplages.Add(new CronArgsBon.PlageBon(Convert.ToString(plage.Start), Convert.ToString(plage.End)));
            }
            return Cronplages.ToArray();
        }

        public void SetSelection(CronArgsBon.PlageBon[] Plages)
        {
            List<AvBonsSelect.Plage> plages = new List<AvBonsSelect.Plage>();
            foreach (CronArgsBon.PlageBon plagecron in Plages)
            {
                AvBonsSelect.Plage newPlage = new AvBonsSelect.Plage();
                // Convert.ToInt64 throws if a stored start or end string is not a whole number.
                newPlage.Start = Convert.ToInt64(plagecron.Start);
                newPlage.End = Convert.ToInt64(plagecron.End);
                plages.Add(newPlage);
            }
            avBonsSelect1.SetSelection(plages.ToArray());
        }

        private void avBonsSelect1_DataChange(object sender, EventArgs e)
        {
            if (DataChange != null)
                DataChange(sender, e);
        }

        private void avRechFile1_DataValidated(object sender, EventArgs e)
        {
            if (Params.DesignMode) return;
            string table = "";
            // Any other type leaves table empty, and the handler then does nothing.
            switch (_typeBon)
            {
                case TypeBon.Commande:
                    table = "entcde";
                    break;
                case TypeBon.Mouvement:
                    table = "entmvt";
                    break;
                case TypeBon.Transfert:
                    table = "enttra";
                    break;
            }
            if (table != "")
            {
                /* si aucun bon de commande on affiche aucun bon */
                string collection = (avRechFile1.Choix ?? "").Replace("'", "''");
                SQLReader result = new SQLReader("SELECT code_ent FROM " + table + " WHERE no_collection = '" + collection + "' ORDER BY date_ent DESC, code_ent DESC");
                result.DatasReady += new SQLReader.DataReadyEventHandler(ReadCollectionMax_DatasReady);
                Form Owner = this.FindForm();
                // When the control is not yet on a form, the main window owns the query.
                if (Owner == null)
                    Owner = WindowsManager.Manager.MainWindow;
                result.BeginExecute(Owner);

                // The selector and DataChange listeners are updated at once, before the query
                // results arrive.
                avBonsSelect1.NoCollection = avRechFile1.Choix;

                if (DataChange != null)
                    DataChange(this, EventArgs.Empty);
            }
        }
    }
}
