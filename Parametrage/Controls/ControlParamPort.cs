/*
 * A Windows Forms user control picks a port type from an enum combo box, edits that port's
 * settings and runs a test print. The current option is held inside a SerialiseurOption. Choosing
 * a different type creates a fresh option by reflection on the enum value's OptionAttribut. The
 * settings dialog belongs to the option itself, and the control subscribes once to
 * ApresParentReactive so it can raise EventApresValidation and redraw. Every path ends in
 * AfficheDonnee, which reads OptionPort directly, so an option must be loaded through OptionPort
 * or SerialiseurOption before the user interacts.
 */
using System;
using DesignProgress;
using MelnoBex;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Port;
using LoadResources;
using TemplateObjet; 

namespace Parametrage.Controls
{
    public class ControlParamPort : VUserControl
    {
        private MelnoBex.AvComboBoxEnum avComboBoxEnum1;
        private MelnoBex.VLabel vParam;
        private MelnoBex.VButton vButton1;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.VTooltip vTooltip1;
        private MelnoBex.VButton vButtonTest;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the edited option; the SerialiseurOption setter swaps this whole container, not
        /// just its port.
        /// </summary>
        private SerialiseurOption _SerialiseurOption = new SerialiseurOption(); 

        /// <summary>
        /// These attributes hide the property from the designer and keep it out of
        /// InitializeComponent, so the option is only ever assigned by code at run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TOptionPort OptionPort
        {
            // The option lives inside the serializer, so reading and writing the port always go
            // through _SerialiseurOption.
            get { return _SerialiseurOption.OptionPort; }
            set 
            { 
                // Setting SelectedItem raises SelectedIndexChanged. The option is stored first so
                // the handler finds matching types and does not replace it.
                _SerialiseurOption.OptionPort = value;
                avComboBoxEnum1.SelectedItem = value.TypeDePort;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SerialiseurOption SerialiseurOption
        {
            get { return _SerialiseurOption; }
            set 
            { 
                // The combo assignment below may raise SelectedIndexChanged, which compares
                // against the new container's type and so keeps the assigned option.
                _SerialiseurOption = value;
                // Throws NullReferenceException if value is null, because value.OptionPort is read
                // here.
                avComboBoxEnum1.SelectedItem = value.OptionPort.TypeDePort; 
            }
        }

        #region Evenement Browse

        /// <summary>
        /// Raised after the settings dialog closes and after a change to a different port type, but
        /// not when the selection matches the current type.
        /// </summary>
        [Description("Retourne ou définit l'événement se produisant à la validation de la fenêtre de saisie. Juste avant le rafraîchissement de la liste"), Category("Event Browse"), Browsable(true)]
        public event System.EventHandler EventApresValidation;

        #endregion Evenement Browse

        /// <summary>
        /// Affiche l'information à propos du paramètre édité
        /// </summary>
        public string Info
        {
            get { return this.vGroupBox1.Text; }
            set { this.vGroupBox1.Text = value; }
        }

        /// <summary>
        /// When true, the test button prints a label test instead of a ticket test.
        /// </summary>
        bool _Eltron = false; 
        public bool Eltron
        {
            get { return _Eltron; }
            set { _Eltron = value; }
        }

        public ControlParamPort()
        {
            InitializeComponent();
        }

        public void AfficheDonnee()
        {
            // The settings and test buttons are enabled only when the current port type has
            // parameters to edit.
            if (OptionPort.IsParametrage)
            {
                this.vButton1.Enabled = true;
                this.vButtonTest.Enabled = true;
            }
            else
            {
                this.vButton1.Enabled = false;
                this.vButtonTest.Enabled = false;
            }

            this.vParam.Text = OptionPort.ParamToString();
            // The tooltip repeats the summary because vParam uses AutoEllipsis and can cut long
            // text.
            vTooltip1.SetToolTip(vParam, vParam.Text);
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // One handler is added per click and removed when it fires, so repeated clicks do not
            // stack up validation notifications.
            _SerialiseurOption.OptionPort.ApresParentReactive += new EventHandler(OptionPort_ApresParentReactive);
            // FindForm returns null when the control is not on a form, and that value is passed to
            // Param unchanged.
            _SerialiseurOption.OptionPort.Param(FindForm()); 
        }

        void OptionPort_ApresParentReactive(object sender, EventArgs e)
        {
            // Removal with a new delegate instance works because delegates compare equal when
            // target and method match.
            _SerialiseurOption.OptionPort.ApresParentReactive -= new EventHandler(OptionPort_ApresParentReactive);

            // Subscribers run before AfficheDonnee, so they see the edited option while the label
            // still shows the old summary.
            if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);

            AfficheDonnee();
        }

        private void vButtonTest_Click(object sender, EventArgs e)
        {
            Traitment Trt = new Traitment(LoadPack.Translate("Test d'impression"));

            // The test print runs as a Traitment job, which receives the progress source.
            Trt.TraitmentProc += delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                if (_Eltron)
                {
                    OptionPort.TestImpressionEltron(Source);
                }
                else OptionPort.TestImpressionTicket(Source); 
            };
            // The delegate reads _Eltron when the job runs, not when the button is clicked, so a
            // change in between affects the test.
            Trt.BeginExecute(FindForm()); 
        }

        private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This skips the case where the selection was set from the OptionPort setter. Without
            // it, the option just assigned would be replaced by a fresh default.
            if (((TypeDePort)avComboBoxEnum1.SelectedItem) != OptionPort.TypeDePort)
            {
                //Récupération du type de l'impression sélectionnée
                Type TypeOfEnum = avComboBoxEnum1.SelectedItem.GetType();

                //Récupération du nom de la valeur sélectionnée
                String NameOfValue = Enum.GetName(TypeOfEnum, avComboBoxEnum1.SelectedItem);

                //Récupération des infos sur la variables
                FieldInfo info = TypeOfEnum.GetField(NameOfValue);

                //Récupération du paramètre de courà la variable
                OptionAttribut Option = (OptionAttribut)info.GetCustomAttributes(typeof(OptionAttribut), false)[0];

                // Every TypeDePort value must carry an OptionAttribut whose type derives from
                // TOptionPort and has a parameterless constructor. Without the attribute, [0]
                // throws.
                OptionPort = (TOptionPort)Activator.CreateInstance(Option.Option);

                // Raised only when the type really changed. The new option starts with default
                // settings.
                if (EventApresValidation != null) EventApresValidation(this, EventArgs.Empty);
            }

            // Runs in both branches, so selecting the current type again still refreshes the
            // buttons and the summary.
            AfficheDonnee(); 
        }

        /// <summary>
        /// components owns only the tooltip; child controls are disposed by base.Dispose through
        /// the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        /// <summary>
        /// The combo is bound to the TypeDePort enum through the Enumeration string, and its
        /// SelectedIndexChanged handler is wired here. After this, every SelectedItem assignment
        /// runs the type-change logic.
        /// </summary>
        private void InitializeComponent()
        {
            this.vParam = new MelnoBex.VLabel();
            this.vButton1 = new MelnoBex.VButton();
            this.avComboBoxEnum1 = new MelnoBex.AvComboBoxEnum();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vButtonTest = new MelnoBex.VButton();
            this.components = new System.ComponentModel.Container();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.components.Add(this.vTooltip1);
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vParam
            // 
            this.vParam.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vParam.AutoEllipsis = true;
            this.vParam.BackColor = System.Drawing.SystemColors.Control;
            this.vParam.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vParam.Location = new System.Drawing.Point(249, 18);
            this.vParam.Name = "vParam";
            this.vParam.Size = new System.Drawing.Size(304, 20);
            this.vParam.TabIndex = 2;
            this.vParam.Text = "...";
            this.vParam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vParam, "");
            // 
            // vButton1
            // 
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(176, 18);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(21, 21);
            this.vButton1.TabIndex = 3;
            this.vButton1.Text = "?";
            this.vTooltip1.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 174;
            this.avComboBoxEnum1.Enumeration = "Port.TypeDePort,Port";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(6, 18);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.avComboBoxEnum1, "");
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vButtonTest);
            this.vGroupBox1.Controls.Add(this.vButton1);
            this.vGroupBox1.Controls.Add(this.avComboBoxEnum1);
            this.vGroupBox1.Controls.Add(this.vParam);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(559, 44);
            this.vGroupBox1.TabIndex = 5;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = ".";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // vButtonTest
            // 
            this.vButtonTest.IconSize = 32;
            this.vButtonTest.ImageFromIconPack = null;
            this.vButtonTest.Location = new System.Drawing.Point(198, 18);
            this.vButtonTest.MultiLineLabel = true;
            this.vButtonTest.Name = "vButtonTest";
            this.vButtonTest.Size = new System.Drawing.Size(45, 21);
            this.vButtonTest.TabIndex = 4;
            this.vButtonTest.Text = "Tester";
            this.vTooltip1.SetToolTip(this.vButtonTest, "");
            this.vButtonTest.UseVisualStyleBackColor = true;
            this.vButtonTest.Click += new System.EventHandler(this.vButtonTest_Click);
            // 
            // ControlParamPort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox1);
            this.Name = "ControlParamPort";
            this.Size = new System.Drawing.Size(559, 44);
            this.vTooltip1.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
