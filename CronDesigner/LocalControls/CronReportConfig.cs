/*
 * Builds the output page of a scheduled report and maps it to and from a CronArgsReport held in
 * _Value. The destination is encoded in the protocol of FTP_URL. Post reads it to check one of
 * four radio buttons, and Get writes it back as an FTP scheme, "file" with the folder as path,
 * "email" or "imsg". Each radio change runs Destination_Changed, which shows only the fields of
 * the chosen destination. The Value getter validates the entry, then calls Get and returns _Value;
 * the setter stores the object and calls Post. The filter component is loaded by Post and is
 * written back by Get only while the filter panel is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ExtractionWindow;
using LoadResources;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;

namespace CronDesigner.LocalControls
{
    /// <summary>
    /// Sortie d'une édition produite par une tâche automatisée (CronArgsReport) : la destination
    /// (messagerie interne, e-mail, FTP ou répertoire, selon le protocole de FTP_URL comme l'envoi des
    /// fichiers de la tâche la lit), le nom du fichier, les options de rendu et les filtres de l'édition.
    /// </summary>
    public class CronReportConfig : MelnoBex.VUserControl
    {
        /// <summary>
        /// The arguments being edited: Post shows this object and Get writes the controls back into
        /// the same object.
        /// </summary>
        private CronArgsReport _Value = new CronArgsReport();
        /// <summary>
        /// One filter component for the life of the control, handed out by GetFilterComponent and
        /// given to filtersControl by ChangeFilterQuery.
        /// </summary>
        private readonly FrontEndFilterComponent _Filter = new FrontEndFilterComponent();
        /// <summary>
        /// Empty means no profile, and Get then leaves NoDestinataire unchanged.
        /// </summary>
        private string _NoProfil = "";
        private bool _SaisieFilename = true;
        private bool _ReportFilterActived = false;

        private MelnoBex.VRadioButton vRadioIMsg;
        private MelnoBex.VRadioButton vRadioEMail;
        private MelnoBex.VRadioButton vRadioFTP;
        private MelnoBex.VRadioButton vRadioFile;
        private MelnoBex.VTextBox vTextBoxDestinataires;
        private MelnoBex.VTextBox vTextBoxEMail;
        private MelnoBex.VTextBox vTextBoxSubject;
        private FTPConfigurator ftpConfigurator;
        private MelnoBex.VTextBox vTextBoxPath;
        private MelnoBex.VLabel vLabelFilename;
        private MelnoBex.VTextBox vTextBoxFilename;
        private MelnoBex.VCheckBox vCheckBoxDontSendIfEmpty;
        private MelnoBex.VCheckBox vCheckBoxClearEmptyLines;
        private MelnoBex.VCheckBox vCheckBoxLegends;
        private MelnoBex.VCheckBox vCheckBoxFilters;
        private MelnoBex.VCheckBox vCheckBoxFax;
        private MelnoBex.VComboBox vComboBoxPageSize;
        private MelnoBex.VComboBox vComboBoxFormat;
        private MelnoBex.VComboBox vComboBoxCulture;
        private FiltersControl filtersControl;

        /// <summary>
        /// Combo index i stands for PageSizes[i]. The names are added in this order, and index 0
        /// (A4) is the fallback in both directions.
        /// </summary>
        private static readonly PdfSharp.PageSize[] PageSizes = new PdfSharp.PageSize[] {
            PdfSharp.PageSize.A4, PdfSharp.PageSize.A3, PdfSharp.PageSize.A5, PdfSharp.PageSize.Letter, PdfSharp.PageSize.Legal };

        public CronReportConfig()
        {
            MelnoBex.VGroupBox vGroupBoxDest = NewGroup(LoadPack.Translate("Destination"), 3, 200);
            vRadioIMsg = NewRadio(vGroupBoxDest, LoadPack.Translate("Messagerie"), 8);
            vRadioEMail = NewRadio(vGroupBoxDest, LoadPack.Translate("E-mail"), 108);
            vRadioFTP = NewRadio(vGroupBoxDest, LoadPack.Translate("FTP"), 208);
            vRadioFile = NewRadio(vGroupBoxDest, LoadPack.Translate("Fichier"), 308);
            // The recipients, the e-mail addresses, the FTP block and the folder all sit at the
            // same height, and Destination_Changed shows one of them at a time. Subject, below
            // them, is shared by internal messaging and e-mail.
            vTextBoxDestinataires = NewLine(vGroupBoxDest, LoadPack.Translate("Destinataires :"), 46);
            vTextBoxEMail = NewLine(vGroupBoxDest, LoadPack.Translate("Adresses e-mail :"), 46);
            vTextBoxSubject = NewLine(vGroupBoxDest, LoadPack.Translate("Sujet :"), 73);
            ftpConfigurator = new FTPConfigurator();
            ftpConfigurator.Location = new System.Drawing.Point(6, 44);
            vGroupBoxDest.Controls.Add(ftpConfigurator);
            vTextBoxPath = NewLine(vGroupBoxDest, LoadPack.Translate("Répertoire :"), 46);

            vLabelFilename = new MelnoBex.VLabel();
            vLabelFilename.Text = LoadPack.Translate("Nom du fichier :");
            vLabelFilename.SetBounds(9, 212, 110, 20);
            vTextBoxFilename = new MelnoBex.VTextBox();
            vTextBoxFilename.SetBounds(122, 209, 300, 20);

            MelnoBex.VGroupBox vGroupBoxOptions = NewGroup(LoadPack.Translate("Options"), 236, 130);
            vCheckBoxDontSendIfEmpty = NewCheck(vGroupBoxOptions, LoadPack.Translate("Ne pas envoyer une édition vide"), 8, 20);
            vCheckBoxClearEmptyLines = NewCheck(vGroupBoxOptions, LoadPack.Translate("Supprimer les lignes vides"), 8, 44);
            vCheckBoxLegends = NewCheck(vGroupBoxOptions, LoadPack.Translate("Légendes"), 8, 68);
            vCheckBoxFilters = NewCheck(vGroupBoxOptions, LoadPack.Translate("Imprimer les filtres"), 8, 92);
            vCheckBoxFax = NewCheck(vGroupBoxOptions, LoadPack.Translate("Format fax"), 228, 20);
            vComboBoxPageSize = NewCombo(vGroupBoxOptions, LoadPack.Translate("Page :"), 44);
            foreach (PdfSharp.PageSize Size in PageSizes)
                vComboBoxPageSize.Items.Add(Size.ToString());
            vComboBoxFormat = NewCombo(vGroupBoxOptions, LoadPack.Translate("Format :"), 70);
            // The items are enum names as strings: Post selects by name and Get parses the name
            // back.
            foreach (ReportSpecialFormats Format in Enum.GetValues(typeof(ReportSpecialFormats)))
                vComboBoxFormat.Items.Add(Format.ToString());
            vComboBoxCulture = NewCombo(vGroupBoxOptions, LoadPack.Translate("Langue :"), 96);
            // The items are CultureInfo objects, matched later by Name against RenderCultureCode.
            foreach (CultureInfo Culture in LoadPack.NeutralCultures)
                vComboBoxCulture.Items.Add(Culture);

            filtersControl = new FiltersControl();
            filtersControl.SetBounds(3, 370, 480, 180);
            filtersControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            // Hidden until ReportFilterActived is set.
            filtersControl.Visible = false;

            Controls.AddRange(new Control[] { vGroupBoxDest, vLabelFilename, vTextBoxFilename, vGroupBoxOptions, filtersControl });
            Size = new System.Drawing.Size(486, 553);
            // Shows a fresh CronArgsReport, which also sets the radio buttons and field visibility
            // for its protocol.
            Post();
        }

        #region Construction
        private MelnoBex.VGroupBox NewGroup(string Titre, int Top, int Height)
        {
            MelnoBex.VGroupBox Groupe = new MelnoBex.VGroupBox();
            Groupe.Text = Titre;
            Groupe.SetBounds(3, Top, 480, Height);
            Groupe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            return Groupe;
        }

        private MelnoBex.VRadioButton NewRadio(Control Parent, string Libelle, int Left)
        {
            MelnoBex.VRadioButton Radio = new MelnoBex.VRadioButton();
            Radio.Text = Libelle;
            Radio.SetBounds(Left, 18, 98, 20);
            // Every destination radio runs the same handler, so any check change recomputes the
            // visibility of all fields.
            Radio.CheckedChanged += new EventHandler(Destination_Changed);
            Parent.Controls.Add(Radio);
            return Radio;
        }

        private static MelnoBex.VTextBox NewLine(Control Parent, string Libelle, int Top)
        {
            MelnoBex.VLabel Label = new MelnoBex.VLabel();
            Label.Text = Libelle;
            Label.SetBounds(6, Top + 3, 110, 20);
            MelnoBex.VTextBox Saisie = new MelnoBex.VTextBox();
            Saisie.SetBounds(119, Top, 350, 20);
            // The label is kept in Tag so that Montre can show or hide the pair together.
            Saisie.Tag = Label;
            Parent.Controls.Add(Label);
            Parent.Controls.Add(Saisie);
            return Saisie;
        }

        private static MelnoBex.VCheckBox NewCheck(Control Parent, string Libelle, int Left, int Top)
        {
            MelnoBex.VCheckBox Case = new MelnoBex.VCheckBox();
            Case.Text = Libelle;
            Case.SetBounds(Left, Top, 215, 20);
            Parent.Controls.Add(Case);
            return Case;
        }

        private static MelnoBex.VComboBox NewCombo(Control Parent, string Libelle, int Top)
        {
            MelnoBex.VLabel Label = new MelnoBex.VLabel();
            Label.Text = Libelle;
            Label.SetBounds(228, Top + 3, 60, 20);
            MelnoBex.VComboBox Liste = new MelnoBex.VComboBox();
            Liste.DropDownStyle = ComboBoxStyle.DropDownList;
            Liste.SetBounds(290, Top, 180, 21);
            Parent.Controls.Add(Label);
            Parent.Controls.Add(Liste);
            return Liste;
        }

        private static void Montre(MelnoBex.VTextBox Saisie, bool Visible)
        {
            // Only text boxes made by NewLine may be passed here, since the label is taken from
            // Tag.
            Saisie.Visible = Visible;
            ((Control)Saisie.Tag).Visible = Visible;
        }
        #endregion

        private void Destination_Changed(object sender, EventArgs e)
        {
            Montre(vTextBoxDestinataires, vRadioIMsg.Checked);
            Montre(vTextBoxEMail, vRadioEMail.Checked);
            // Subject serves both messaging destinations.
            Montre(vTextBoxSubject, vRadioIMsg.Checked || vRadioEMail.Checked);
            ftpConfigurator.Visible = vRadioFTP.Checked;
            Montre(vTextBoxPath, vRadioFile.Checked);
        }

        /// <summary>
        /// Profil de la tâche : destinataire des éditions envoyées par la messagerie interne
        /// </summary>
        public void PostData(string NoProfil)
        {
            // Used by Get, where a non-empty profile becomes NoDestinataire of the arguments.
            _NoProfil = NoProfil;
        }

        /// <summary>
        /// Le nom du fichier peut être saisi
        /// </summary>
        public bool SaisieFilename
        {
            get { return _SaisieFilename; }
            set
            {
                _SaisieFilename = value;
                // Disabling keeps the text, and Value still requires a non-empty name.
                vTextBoxFilename.Enabled = value;
                vLabelFilename.Enabled = value;
            }
        }

        /// <summary>
        /// Nom du fichier de l'édition ({y}, {m}, {d}, {h}, {i}... remplacés à l'exécution)
        /// </summary>
        public string Filename
        {
            get { return vTextBoxFilename.Text; }
            set { vTextBoxFilename.Text = value; }
        }

        /// <summary>
        /// Les filtres de l'édition sont proposés
        /// </summary>
        public bool ReportFilterActived
        {
            get { return _ReportFilterActived; }
            set
            {
                _ReportFilterActived = value;
                // While the panel is hidden, Get does not write the filters back, so _Value keeps
                // the filters it was loaded with.
                filtersControl.Visible = value;
            }
        }

        /// <summary>
        /// Langue de rendu de l'édition
        /// </summary>
        public CultureInfo RenderCulture
        {
            get
            {
                CultureInfo Culture = vComboBoxCulture.SelectedItem as CultureInfo;
                // With nothing selected, for example when RenderCultureCode matched no listed
                // culture, the current culture of LoadPack is used.
                return Culture ?? LoadPack.CurrentCulture;
            }
        }

        /// <summary>
        /// Composant des filtres de l'édition
        /// </summary>
        public FrontEndFilterComponent GetFilterComponent()
        {
            return _Filter;
        }

        /// <summary>
        /// Les filtres proposés sont ceux de cette requête (celle de l'édition choisie)
        /// </summary>
        public void ChangeFilterQuery(string SqlQuery)
        {
            // Reloads the component for the new query, then assigns it to filtersControl again.
            _Filter.FilterQuery(SqlQuery);
            filtersControl.ExtractComponent = _Filter;
        }

        /// <summary>
        /// Options de sortie ; null si la destination n'est pas complète (un message l'indique)
        /// </summary>
        public CronArgsReport Value
        {
            get
            {
                string Manque = null;
                // Only the first missing item is reported. The checks are chained with else, so a
                // missing file name is noticed only once the destination checks pass.
                if (vRadioEMail.Checked && vTextBoxEMail.Text.Trim() == "")
                    Manque = "Veuillez indiquer l'adresse e-mail.";
                else if (vRadioFTP.Checked && ftpConfigurator.URL.Host == "")
                    Manque = "Veuillez indiquer le serveur FTP.";
                else if (vRadioFile.Checked && vTextBoxPath.Text.Trim() == "")
                    Manque = "Veuillez indiquer le répertoire de destination.";
                else if (vTextBoxFilename.Text.Trim() == "")
                    Manque = "Veuillez indiquer le nom du fichier.";
                if (Manque != null)
                {
                    MessageBox.Show(LoadPack.Translate(Manque), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // When validation fails, Get is not run and _Value keeps its earlier contents.
                    return null;
                }
                Get();
                // The object returned is _Value itself: the one given to the setter, updated in
                // place.
                return _Value;
            }
            set
            {
                // null is replaced by default arguments, so Post always has an object to read.
                _Value = value == null ? new CronArgsReport() : value;
                Post();
            }
        }

        private void Post()
        {
            string Protocole = _Value.FTP_URL.Protocol.ToLower();
            // Four FTP schemes are recognised after lowering the case, so for example "FTPS"
            // checks the FTP radio. Anything that is not FTP, "file" or "email", including "imsg"
            // or an empty protocol, falls to internal messaging.
            vRadioFTP.Checked = Protocole == "ftp" || Protocole == "pftp" || Protocole == "ftps" || Protocole == "pftps";
            vRadioFile.Checked = Protocole == "file";
            vRadioEMail.Checked = Protocole == "email";
            vRadioIMsg.Checked = !(vRadioFTP.Checked || vRadioFile.Checked || vRadioEMail.Checked);
            ftpConfigurator.URL = _Value.FTP_URL.Clone();
            // The folder box is filled only for "file", because for FTP the path is the server
            // folder shown by the configurator.
            vTextBoxPath.Text = Protocole == "file" ? _Value.FTP_URL.Path : "";
            vTextBoxDestinataires.Text = _Value.Destinataires;
            vTextBoxEMail.Text = _Value.EmailAddress;
            vTextBoxSubject.Text = _Value.EmailSubject;
            vTextBoxFilename.Text = _Value.Name;
            vCheckBoxDontSendIfEmpty.Checked = _Value.DontSendIfEmpty;
            vCheckBoxClearEmptyLines.Checked = _Value.DrawOptionClearEmptyLines;
            vCheckBoxLegends.Checked = _Value.DrawOptionLegends;
            vCheckBoxFilters.Checked = _Value.DrawOptionFilters;
            vCheckBoxFax.Checked = _Value.DrawOptionFax;
            // A page size that is not in PageSizes shows as A4 (index 0).
            vComboBoxPageSize.SelectedIndex = Math.Max(0, Array.IndexOf(PageSizes, _Value.PageSize));
            vComboBoxFormat.SelectedItem = _Value.SpecialFormat.ToString();
            // Cleared first, so a culture code with no match leaves no culture selected instead of
            // the previous one.
            vComboBoxCulture.SelectedItem = null;
            foreach (CultureInfo Culture in vComboBoxCulture.Items)
                if (Culture.Name == _Value.RenderCultureCode)
                    vComboBoxCulture.SelectedItem = Culture;
            _Filter.XMLFilter = _Value.Filters;
            // Called directly so the field visibility matches the radios even when no radio
            // changed state.
            Destination_Changed(this, EventArgs.Empty);
        }

        private void Get()
        {
            if (vRadioFTP.Checked)
            {
                _Value.FTP_URL = ftpConfigurator.URL;
                string Protocole = _Value.FTP_URL.Protocol.ToLower();
                // The check is done in lower case, so "FTPS" is kept as typed. Any other scheme,
                // such as the empty one of a fresh VNWURL, becomes "ftp".
                if (Protocole != "ftp" && Protocole != "pftp" && Protocole != "ftps" && Protocole != "pftps")
                    _Value.FTP_URL.Protocol = "ftp";
            }
            else
            {
                // A non-FTP destination gets a new address that carries only the protocol and, for
                // "file", the trimmed folder. FTP server details are not kept.
                _Value.FTP_URL = new VNWURL();
                _Value.FTP_URL.Protocol = vRadioFile.Checked ? "file" : vRadioEMail.Checked ? "email" : "imsg";
                if (vRadioFile.Checked)
                    _Value.FTP_URL.Path = vTextBoxPath.Text.Trim();
            }
            if (_NoProfil != "")
                _Value.NoDestinataire = _NoProfil;
            // The e-mail address and the file name are trimmed, but the recipients and the subject
            // are stored as typed.
            _Value.Destinataires = vTextBoxDestinataires.Text;
            _Value.EmailAddress = vTextBoxEMail.Text.Trim();
            _Value.EmailSubject = vTextBoxSubject.Text;
            _Value.Name = vTextBoxFilename.Text.Trim();
            _Value.DontSendIfEmpty = vCheckBoxDontSendIfEmpty.Checked;
            _Value.DrawOptionClearEmptyLines = vCheckBoxClearEmptyLines.Checked;
            _Value.DrawOptionLegends = vCheckBoxLegends.Checked;
            _Value.DrawOptionFilters = vCheckBoxFilters.Checked;
            _Value.DrawOptionFax = vCheckBoxFax.Checked;
            // No selection is saved as A4.
            _Value.PageSize = PageSizes[Math.Max(0, vComboBoxPageSize.SelectedIndex)];
            // The format and the culture are written only when something is selected; otherwise
            // _Value keeps its previous values.
            if (vComboBoxFormat.SelectedIndex >= 0)
                _Value.SpecialFormat = (ReportSpecialFormats)Enum.Parse(typeof(ReportSpecialFormats), (string)vComboBoxFormat.SelectedItem);
            if (vComboBoxCulture.SelectedItem != null)
                _Value.RenderCultureCode = ((CultureInfo)vComboBoxCulture.SelectedItem).Name;
            if (ReportFilterActived)
                _Value.Filters = _Filter.XMLFilter;
        }
    }
}
