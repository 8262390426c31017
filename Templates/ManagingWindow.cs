/*
 * Builds a table management window around a browse list and keeps it in step with the calling
 * window. Intro, Picture, Rights and AddConditionWhere write straight through to the header
 * controls and the list, so they rely on the controls that the constructor creates in
 * InitializeComponent. Adding or removing an OnSelect handler records it in _OnSelect and reruns
 * SelectionSelonAbonnes, which shows the Select button and hands it to the list only while at
 * least one subscriber remains. When the list reports a selection, EventSelection passes it to the
 * subscribers and closes the window with OK unless one of them sets Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;

namespace Templates
{
    /// <summary>
    /// Fenêtre de gestion d'une table : image et texte d'introduction en tête, liste (browse) dans un
    /// onglet, boutons Créer / Modifier / Supprimer reliés à la liste, Sélectionner et Fermer.
    /// Les fenêtres dérivées règlent la liste et les textes dans leur concepteur.
    /// </summary>
    public class ManagingWindow : ManagingParent
    {
        #region Contrôles
        /// <summary>
        /// Protected so that derived windows can set up these controls in their own designer.
        /// </summary>
        protected VPictureBox vPictureBox;
        protected VLabel vLabelTxt;
        protected VSeparator vSeparator1;
        protected VSeparator vSeparator2;
        protected VTabControl vTabControl;
        protected VTabPage vTabPageMain;
        protected Browse.Browse browse;
        protected VButtonTemplate vButtonSelect;
        protected VButtonTemplate vButtonClose;
        protected VButtonTemplate vButtonCreate;
        protected VButtonTemplate vButtonModify;
        protected VButtonTemplate vButtonDelete;
        #endregion

        #region Propriety
        [Browsable(true), Category("Apparence"), Description("Texte d'introduction affiché en tête de la fenêtre")]
        public string Intro
        {
            get { return vLabelTxt.Text; }
            set { vLabelTxt.Text = value; }
        }

        [Browsable(true), Category("Apparence"), Description("Image de l'IconPack affichée en tête de la fenêtre")]
        public string Picture
        {
            get { return vPictureBox.ImageFromIconPack; }
            set { vPictureBox.ImageFromIconPack = value; }
        }

        [Browsable(true), Category("Comportement"), Description("Droits nécessaires pour créer, modifier ou supprimer dans la liste")]
        public IOLicence.CSTRights Rights
        {
            // The value is kept only by the list; the window stores no copy of its own.
            get { return browse.Rights; }
            set { browse.Rights = value; }
        }

        /// <summary>
        /// Condition SQL ajoutée (par ET) à celle de la liste.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string AddConditionWhere
        {
            get { return base.AddConditionWhere; }
            set
            {
                // The raw value is stored first so the getter returns exactly what the caller set,
                // while the list receives the combined condition. Null or blank values are stored
                // but leave the list untouched. Example: a list condition "A=1" and a value "B=2"
                // give "(A=1) AND (B=2)"; each further set wraps the result and ANDs again.
                base.AddConditionWhere = value;
                if (value == null || value.Trim() == "") return;
                if (browse.SqlAddWhere == null || browse.SqlAddWhere.Trim() == "")
                    browse.SqlAddWhere = value;
                else
                    browse.SqlAddWhere = "(" + browse.SqlAddWhere + ") AND (" + value + ")";
            }
        }
        #endregion

        public ManagingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Private copy of the subscribers, because the inherited event's delegate can only be read
        /// inside ManagingParent; null means no subscriber.
        /// </summary>
        private SelectEventHandler _OnSelect;

        /// <summary>
        /// Ouverte pour choisir (un abonné à OnSelect), la fenêtre montre « Sélectionner » et la liste le lui relie
        /// (double clic compris) ; ouverte depuis le menu, sans abonné, le double clic modifie l'enregistrement.
        /// </summary>
        public override event SelectEventHandler OnSelect
        {
            add
            {
                // Subscribing in both places keeps RaiseOnSelect delivering to the handler while
                // _OnSelect tracks whether any handler remains.
                base.OnSelect += value;
                _OnSelect += value;
                SelectionSelonAbonnes();
            }
            remove
            {
                base.OnSelect -= value;
                _OnSelect -= value;
                SelectionSelonAbonnes();
            }
        }

        private void SelectionSelonAbonnes()
        {
            // With no subscriber the list is given no select button, so a double click modifies
            // the record instead.
            vButtonSelect.Visible = _OnSelect != null;
            browse.BSelect = _OnSelect != null ? vButtonSelect : null;
        }

        /// <summary>
        /// Une fenêtre dérivée dont le concepteur règle la liste déjà posée dans l'onglet (CronTab : ses colonnes) lui
        /// fait prendre son handle, et à la page le sien, avant la fenêtre : sous Mono la page reste alors hors de
        /// l'onglet et la liste hors de la page : elles ne se voient pas. Elles y sont remises une fois la fenêtre chargée.
        /// </summary>
        private bool _PageHorsOnglet = false;

        protected override void OnHandleCreated(EventArgs e)
        {
            // Read when the window's handle is created and before the base call runs, so only a
            // page handle that already exists at that moment counts.
            _PageHorsOnglet = vTabPageMain.IsHandleCreated;
            base.OnHandleCreated(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Mise à l'échelle de la police une seule fois : par la fenêtre dérivée dont le concepteur la règle, sinon ici
            if (AutoScaleDimensions.IsEmpty)
            {
                AutoScaleDimensions = new SizeF(6F, 13F);
                AutoScaleMode = AutoScaleMode.Font;
            }
            // Même quand le concepteur de la fenêtre dérivée a relié « Sélectionner » à la liste
            SelectionSelonAbonnes();
            if (_PageHorsOnglet && vTabPageMain.Parent == vTabControl)
            {
                // Removing the page and reinserting it at its own index makes the tab control take
                // it back in the same place; selecting it brings it to the front.
                int Index = vTabControl.TabPages.IndexOf(vTabPageMain);
                vTabControl.TabPages.Remove(vTabPageMain);
                vTabControl.TabPages.Insert(Index, vTabPageMain);
                vTabControl.SelectedTab = vTabPageMain;
                if (browse.Parent == vTabPageMain)
                {
                    // The same re-attachment for the list, done only while the list still sits in
                    // the page.
                    vTabPageMain.Controls.Remove(browse);
                    vTabPageMain.Controls.Add(browse);
                }
            }
            base.OnLoad(e);
        }

        #region Sélection
        /// <summary>
        /// Sélection d'un enregistrement dans la liste : il est transmis par OnSelect et la fenêtre se
        /// ferme, sauf si un abonné annule.
        /// </summary>
        protected virtual void EventSelection(object sender, Listes.BrowseEventDataArgs e)
        {
            // The window itself is passed as the source, not the list that raised the selection.
            RaiseOnSelect(this, e);
            if (!e.Cancel)
            {
                // OK lets a caller that used ShowDialog know that a record was chosen.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult Cancel and makes it the
            // CancelButton, so Escape ends the window the same way.
            Close();
        }
        #endregion

        #region Code généré par le Concepteur
        /// <summary>
        /// Links the list to the Create, Modify and Delete buttons and to EventSelection; the
        /// Select button starts hidden until a subscriber appears.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPictureBox = new VPictureBox();
            this.vLabelTxt = new VLabel();
            this.vSeparator1 = new VSeparator();
            this.vSeparator2 = new VSeparator();
            this.vTabControl = new VTabControl();
            this.vTabPageMain = new VTabPage();
            this.browse = new Browse.Browse();
            this.vButtonSelect = new VButtonTemplate();
            this.vButtonClose = new VButtonTemplate();
            this.vButtonCreate = new VButtonTemplate();
            this.vButtonModify = new VButtonTemplate();
            this.vButtonDelete = new VButtonTemplate();
            ((ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPictureBox
            // 
            this.vPictureBox.Location = new Point(8, 8);
            this.vPictureBox.Name = "vPictureBox";
            this.vPictureBox.Size = new Size(48, 48);
            this.vPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.vPictureBox.TabStop = false;
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vLabelTxt.Location = new Point(64, 8);
            this.vLabelTxt.Name = "vLabelTxt";
            this.vLabelTxt.Size = new Size(372, 40);
            this.vLabelTxt.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vSeparator1.Location = new Point(64, 48);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new Size(372, 16);
            // 
            // browse
            // 
            this.browse.Dock = DockStyle.Fill;
            this.browse.Location = new Point(0, 0);
            this.browse.Name = "browse";
            this.browse.Size = new Size(424, 151);
            this.browse.TabIndex = 0;
            this.browse.BCreer = this.vButtonCreate;
            this.browse.BModifier = this.vButtonModify;
            this.browse.BSupprimer = this.vButtonDelete;
            this.browse.EventSelection += new Listes.EventData(this.EventSelection);
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Controls.Add(this.browse);
            this.vTabPageMain.Location = new Point(4, 22);
            this.vTabPageMain.Name = "vTabPageMain";
            this.vTabPageMain.Size = new Size(424, 151);
            this.vTabPageMain.TabIndex = 0;
            this.vTabPageMain.Text = "Liste";
            // 
            // vTabControl
            // 
            this.vTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vTabControl.Controls.Add(this.vTabPageMain);
            this.vTabControl.Location = new Point(8, 64);
            this.vTabControl.Name = "vTabControl";
            this.vTabControl.SelectedIndex = 0;
            this.vTabControl.Size = new Size(432, 177);
            this.vTabControl.TabIndex = 0;
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vSeparator2.Location = new Point(8, 235);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new Size(432, 16);
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vButtonCreate.ButtonTemplate = VButtonTemplateType.Create;
            this.vButtonCreate.Location = new Point(8, 249);
            this.vButtonCreate.Name = "vButtonCreate";
            this.vButtonCreate.Size = new Size(75, 28);
            this.vButtonCreate.TabIndex = 1;
            // 
            // vButtonModify
            // 
            this.vButtonModify.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vButtonModify.ButtonTemplate = VButtonTemplateType.Modify;
            this.vButtonModify.Location = new Point(89, 249);
            this.vButtonModify.Name = "vButtonModify";
            this.vButtonModify.Size = new Size(75, 28);
            this.vButtonModify.TabIndex = 2;
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.vButtonDelete.ButtonTemplate = VButtonTemplateType.Delete;
            this.vButtonDelete.Location = new Point(170, 249);
            this.vButtonDelete.Name = "vButtonDelete";
            this.vButtonDelete.Size = new Size(75, 28);
            this.vButtonDelete.TabIndex = 3;
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonSelect.ButtonTemplate = VButtonTemplateType.Select;
            this.vButtonSelect.Location = new Point(268, 249);
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.Size = new Size(92, 28);
            this.vButtonSelect.TabIndex = 4;
            this.vButtonSelect.Visible = false;
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vButtonClose.ButtonTemplate = VButtonTemplateType.Close;
            this.vButtonClose.DialogResult = DialogResult.Cancel;
            this.vButtonClose.Location = new Point(365, 249);
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new Size(75, 28);
            this.vButtonClose.TabIndex = 5;
            this.vButtonClose.Click += new EventHandler(this.vButtonClose_Click);
            // 
            // ManagingWindow
            // 
            this.CancelButton = this.vButtonClose;
            this.ClientSize = new Size(448, 286);
            this.Controls.Add(this.vPictureBox);
            this.Controls.Add(this.vLabelTxt);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vTabControl);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vButtonCreate);
            this.Controls.Add(this.vButtonModify);
            this.Controls.Add(this.vButtonDelete);
            this.Controls.Add(this.vButtonSelect);
            this.Controls.Add(this.vButtonClose);
            this.MinimumSize = new Size(456, 320);
            this.Name = "ManagingWindow";
            ((ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabPageMain.ResumeLayout(false);
            this.vTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
