using System;
using System.ComponentModel;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;
using System.Reflection;
using Parametre;

namespace ObnoTor
{
    public class FormWarning : VForm
    {
        private VButtonTemplate vButtonClose;
        private VCheckBox vCheckmessage;
        private VWebBrowser vWebBrowser1;
        private VPanel vPanel1;
        private String _Identifieur = "";

        private System.ComponentModel.IContainer _components = null;

        public FormWarning()
        {
            InitializeComponent();
        }

        [Category("FormWarning")]
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Nom de sauvegarde et nom de la ressource")]
        public string Identifieur
        {
            get { return _Identifieur; }
            set
            {
                _Identifieur = value;
                MessageBox.DocumentStream = Assembly.Load(_Identifieur.Split('.')[0]).GetManifestResourceStream(_Identifieur);
            }
        }

        [Category("FormWarning")]
        [Browsable(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Browse Web du message")]
        public VWebBrowser MessageBox
        { get { return vWebBrowser1; } }

        private void FormWarning_ApresLectureXml(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
            {
                // Lire état de la case à cocher
                vCheckmessage.Checked = (bool)CurrentUser.ConfortParams.GetParam(_Identifieur, "Active", false);
            }
        }

        private void FormWarning_AvantSauvegardXml(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
            {
                CurrentUser.ConfortParams.SetParam(_Identifieur, "Active", vCheckmessage.Checked);
            }
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public override void ShowOwned(Form Owner)
        {
            if (!Params.DesignMode)
            {
                bool Actif = (bool)CurrentUser.ConfortParams.GetParam(_Identifieur, "Active", false);
                // Si l'utilisateur appui sur control, on affiche le message
                if ((ModifierKeys & Keys.Control) != Keys.Control)
                {
                    // Sinon on n'affiche pas le message si la case à cocher est cochée
                    if (Actif) return;
                }

                base.ShowOwned(Owner);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            vButtonClose = new VButtonTemplate();
            vCheckmessage = new VCheckBox();
            vWebBrowser1 = new VWebBrowser();
            vPanel1 = new VPanel();
            vPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // vButtonClose
            // 
            vButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonClose.ButtonTemplate = VButtonTemplateType.Close;
            vButtonClose.DialogResult = DialogResult.Cancel;
            vButtonClose.IconSize = 32;
            vButtonClose.Image = null;
            vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            vButtonClose.ImageFromIconPack = "Fermer";
            vButtonClose.Location = new System.Drawing.Point(507, 275);
            vButtonClose.MultiLineLabel = true;
            vButtonClose.Name = "vButtonClose";
            vButtonClose.Size = new System.Drawing.Size(75, 23);
            vButtonClose.TabIndex = 2;
            vButtonClose.Text = "&Fermer";
            vToolTip.SetToolTip(vButtonClose, "Ferme la fenêtre");
            vButtonClose.UseVisualStyleBackColor = true;
            vButtonClose.Click += new EventHandler(vButtonClose_Click);
            // 
            // vCheckmessage
            // 
            vCheckmessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vCheckmessage.AutoSize = true;
            vCheckmessage.ImageFromIconPack = null;
            vCheckmessage.Location = new System.Drawing.Point(12, 279);
            vCheckmessage.Name = "vCheckmessage";
            vCheckmessage.Size = new System.Drawing.Size(200, 17);
            vCheckmessage.TabIndex = 1;
            vCheckmessage.Text = "Ne plus faire apparaître ce message ";
            vToolTip.SetToolTip(vCheckmessage, "");
            vCheckmessage.UseVisualStyleBackColor = true;
            // 
            // vWebBrowser1
            // 
            vWebBrowser1.Dock = DockStyle.Fill;
            vWebBrowser1.Location = new System.Drawing.Point(2, 2);
            vWebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            vWebBrowser1.Name = "vWebBrowser1";
            vWebBrowser1.Size = new System.Drawing.Size(566, 253);
            vWebBrowser1.TabIndex = 0;
            vToolTip.SetToolTip(vWebBrowser1, "");
            // 
            // vPanel1
            // 
            vPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vPanel1.BackColor = System.Drawing.SystemColors.Control;
            vPanel1.Controls.Add(vWebBrowser1);
            vPanel1.ExStyle = PanelExStyle.Double;
            vPanel1.Location = new System.Drawing.Point(12, 12);
            vPanel1.Name = "vPanel1";
            vPanel1.Padding = new Padding(2);
            vPanel1.Size = new System.Drawing.Size(570, 257);
            vPanel1.TabIndex = 0;
            vToolTip.SetToolTip(vPanel1, "");
            // 
            // FormWarning
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vButtonClose;
            ClientSize = new System.Drawing.Size(594, 310);
            Controls.Add(vPanel1);
            Controls.Add(vCheckmessage);
            Controls.Add(vButtonClose);
            Name = "FormWarning";
            Text = "Alertes de l'utilisateur";
            vToolTip.SetToolTip(this, "");
            AvantSauvegardXml += new EventHandler(FormWarning_AvantSauvegardXml);
            ApresLectureXml += new EventHandler(FormWarning_ApresLectureXml);
            vPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
