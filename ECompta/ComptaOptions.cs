/*
 * Edits the settings of a scheduled accounting export as a user control. LoadFromString turns a
 * CronArgsCompta XML string into the shared _CronArgsCompta object and fills the controls from it.
 * SaveToString checks the form, writes the control values back into that same object and returns
 * its XML, so any setting the form does not show keeps its loaded value. Both methods do nothing
 * in designer mode, and SaveToString needs LoadFromString to have run first. A hotspot marker
 * flags a journal list with nothing checked and is closed on the next save or check change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using CronDesigner.LocalControls;
using Listes;
using NetworkLayer;
using valsaNo;
using DalvaFen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using MelnoBex;

namespace ECompta
{
    public partial class ComptaOptions : MelnoBex.VUserControl, ICronConfControl
    {

        /// <summary>
        /// Validation marker on the journal list; it stays open until the next save attempt or
        /// checkbox toggle closes it.
        /// </summary>
        ObnoTor.VCtrlHotSpot _VCtrlHotSpot2 = null;

        /// <summary>
        /// Settings object created by LoadFromString and rewritten in place by SaveToString.
        /// </summary>
        CronArgsCompta _CronArgsCompta = null;

        public ComptaOptions()
        {
            InitializeComponent();

            if (!Parametre.Params.DesignMode)
            {
                // Limits the delivery choices to FTP, e-mail and file, which are the three cases
                // LoadFromString and SaveToString handle.
                sendWorkControl1.ConsiderOnly(SendWorkMethods.FTP | SendWorkMethods.EMail | SendWorkMethods.File);

                // Makes the first column checkable, so each journal row carries the selection
                // state read through data[0].Check.
                avListEnum1.Columns[0].CheckBox = true;
            }
        }

        public void LoadFromString(string XML)
        {
            if (Parametre.Params.DesignMode)
                return;

            _CronArgsCompta = SerializableXml<CronArgsCompta>.LoadFromXML(XML);
            // Unreadable or empty XML falls back to a default settings object, so the controls
            // below always have values to show.
            if (_CronArgsCompta == null)
                _CronArgsCompta = new CronArgsCompta();

            avDateDeb.Date = _CronArgsCompta.DateDeb;
            avDateFin.Date = _CronArgsCompta.DateFin;
            vForce.Checked = _CronArgsCompta.ForceExport;
            vEntête.Checked = _CronArgsCompta.Entete;
            // Format is set before FormatDate, so the saved date format replaces any text the
            // format-change handler writes here.
            avComboBoxEnum1.SelectedItem = _CronArgsCompta.Format;
            vTextBox1.Text = _CronArgsCompta.FormatDate;
            vEntVte.Checked = _CronArgsCompta.EntVte;
            vUTF8.Checked = _CronArgsCompta.UTF8;
            avMultiMag1.LoadListMags(_CronArgsCompta.ListeMagasin);
            // When the store browser finishes generating, its handler reloads the same store list
            // and then unsubscribes, so the reload happens once.
            avMultiMag1.BrowseGenerated += new EventHandler(avMultiMag_BrowseGenerated);
            vCheckBoxIncludeFCRegl.Checked = _CronArgsCompta.IncludeFCJRegl;
            vMonnaies.Text = _CronArgsCompta.Monnaies;
            vExtension.Text = _CronArgsCompta.Extension;
            vDecimal.Text = _CronArgsCompta.Decimal;

            foreach (BListViewItem item in avListEnum1.Items)
            {
                // The enum value sits in the cell just past the visible columns, at index
                // Columns.Count.
                JournauxCompta journal = (JournauxCompta)item.data[avListEnum1.Columns.Count].donnee;
                if (_CronArgsCompta.ListJournaux.IndexOf(journal) >= 0)
                    item.data[0].Check = CheckState.Checked;
            }
            // Maps the stored protocol to a delivery method: "ftp" and "pftp" give FTP, "file"
            // also restores the path, and "email" or any other value gives e-mail with its address
            // and subject.
            switch (_CronArgsCompta.URL.Protocol)
            {
                case "ftp":
                case "pftp":
                    sendWorkControl1.SelectedMethod = SendWorkMethods.FTP;
                    break;
                case "file":
                    sendWorkControl1.SelectedMethod = SendWorkMethods.File;
                    sendWorkControl1.FilePath = _CronArgsCompta.URL.Path;
                    break;
                case "email":
                default:
                    sendWorkControl1.SelectedMethod = SendWorkMethods.EMail;
                    sendWorkControl1.EMail = _CronArgsCompta.EmailAddress;
                    sendWorkControl1.Subject = _CronArgsCompta.EmailSubject;
                    break;
            }
            sendWorkControl1.URLAddress = _CronArgsCompta.URL;
            // Forces a repaint so the check marks set on the items become visible.
            avListEnum1.Invalidate();
        }
        void avMultiMag_BrowseGenerated(object sender, EventArgs e)
        {
            if (Parametre.Params.DesignMode) return;
            avMultiMag1.LoadListMags(_CronArgsCompta.ListeMagasin);
            avMultiMag1.BrowseGenerated -= avMultiMag_BrowseGenerated;
        }
        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            if (Parametre.Params.DesignMode)
                return "";

            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();

            _VCtrlHotSpot2 = null;
            bool bError = false;

            // ControlSaisie returning true counts as an error here.
            if (avMultiMag1.ControlSaisie(true, true, true, "", new string[0]))
            {
                bError = true;
            }

            bool bJournal = false;
            foreach (BListViewItem item in avListEnum1.Items)
            {
                JournauxCompta journal = (JournauxCompta)item.data[avListEnum1.Columns.Count].donnee;

                if (item.data[0].Check == CheckState.Checked)
                {
                    bJournal = true;
                    break;
                }
            }

            // Saving needs at least one checked journal; otherwise the list is flagged and nothing
            // is saved.
            if (!bJournal)
            {
                bError = true;
                _VCtrlHotSpot2 = new VCtrlHotSpot(avListEnum1, 150994945);
            }

            // An empty string signals failure, and _CronArgsCompta is left unchanged.
            if (bError)
                return "";

            switch (sendWorkControl1.SelectedMethod)
            {
                case SendWorkMethods.File:
                    _CronArgsCompta.URL.Protocol = "file";
                    _CronArgsCompta.URL.Path = sendWorkControl1.FilePath;
                    break;
                case SendWorkMethods.EMail:
                    _CronArgsCompta.URL.Protocol = "email";
                    _CronArgsCompta.EmailAddress = sendWorkControl1.EMail;
                    _CronArgsCompta.EmailSubject = sendWorkControl1.Subject;
                    break;
                // FTP replaces the whole URL with the control's address, while file and e-mail
                // only change the protocol and their own fields.
                case SendWorkMethods.FTP:
                    _CronArgsCompta.URL = sendWorkControl1.URLAddress;
                    break;
            }
            _CronArgsCompta.DateDeb = avDateDeb.Date;
            _CronArgsCompta.DateFin = avDateFin.Date;
            _CronArgsCompta.ForceExport = vForce.Checked;
            _CronArgsCompta.Entete = vEntête.Checked;
            _CronArgsCompta.EntVte = vEntVte.Checked;
            _CronArgsCompta.UTF8 = vUTF8.Checked;
            _CronArgsCompta.IncludeFCJRegl = vCheckBoxIncludeFCRegl.Checked;
            _CronArgsCompta.Monnaies = vMonnaies.Text;
            _CronArgsCompta.Format = (FormatCompta)avComboBoxEnum1.SelectedItem;
            _CronArgsCompta.Extension = vExtension.Text;
            _CronArgsCompta.Decimal = vDecimal.Text;

            // An empty date format box stores CronArgsCompta.DateDefaut() instead of an empty
            // format.
            if (vTextBox1.Text != "")
                _CronArgsCompta.FormatDate = vTextBox1.Text;
            else
                _CronArgsCompta.FormatDate = CronArgsCompta.DateDefaut();

            // Both lists are cleared and then rebuilt, so stores or journals dropped on the form
            // also drop out of the saved settings.
            _CronArgsCompta.ListeMagasin.Clear();
            _CronArgsCompta.ListeMagasin.AddRange(avMultiMag1.GetListMags());

            _CronArgsCompta.ListJournaux.Clear();

            foreach (BListViewItem item in avListEnum1.Items)
            {
                JournauxCompta journal = (JournauxCompta)item.data[avListEnum1.Columns.Count].donnee;

                if (item.data[0].Check == CheckState.Checked)
                    _CronArgsCompta.ListJournaux.Add(journal);
            }

            return _CronArgsCompta.ToXml();
        }

        /// <summary>
        /// Toggling any journal checkbox removes the "no journal" marker.
        /// </summary>
        private void avListEnum1_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();

            _VCtrlHotSpot2 = null;
        }

        /// <summary>
        /// The date range can only be edited while the export is forced; the designer starts both
        /// dates disabled.
        /// </summary>
        private void vForce_CheckedChanged(object sender, EventArgs e)
        {
            avDateDeb.Enabled = vForce.Checked;
            avDateFin.Enabled = vForce.Checked;
        }

        /// <summary>
        /// Choosing EBP fills in the date format "ddMMyyyy"; other formats leave the current text
        /// as it is.
        /// </summary>
        private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((FormatCompta)avComboBoxEnum1.SelectedItem == FormatCompta.EBP)
            {
                vTextBox1.Text = "ddMMyyyy";
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
