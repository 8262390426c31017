/*
 * Shows a titled row with a label, an enumeration drop-down and a default button, and passes the
 * drop-down's events on to the parent. A click on the button and a DataChanged from the drop-down
 * both go through Affectation, which raises EvAppliquer with this control as sender. DropDown and
 * SelectedIndexChanged relay the drop-down's own sender and arguments unchanged. Enumeration,
 * Title and SelectedItem read and write the child controls directly, so they need
 * InitializeComponent to have run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MelnoBex;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Listes;

namespace Parametrage.Controls
{
    public class AutoConfigure : VUserControl
    {
        /// <summary>
        /// Callback signature taking this control, a dictionary of CParam keyed by string, and an
        /// IParamsValues.
        /// </summary>
        public delegate void FonctionAutoConfigure(AutoConfigure AutoConfigure, Dictionary<string, CParam> ListDesControlParametre, IParamsValues IParamsValues);
        private VLabel vNom;
        private AvComboBoxEnum avEnum;
        private VButton vDefaut;

        /// <summary>
        /// Evènement déclenché lorsque l'on change la valeur du composant
        /// </summary>
        public event EventHandler EvAppliquer
        {
            // Lock-free subscribe: read the current list, combine the new handler into it, and
            // store the result only if the field still holds the list that was read. If another
            // thread changed the field meanwhile, CompareExchange returns that newer list and the
            // loop retries from it, so no concurrent subscription is lost.
            add
            {
                EventHandler Handler = this.Appliquer;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Combine(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.Appliquer, Value, Comparand);
                }
                while (Handler != Comparand);
            }
            // Same retry loop as add. Delegate.Remove returns the list unchanged when the handler
            // was never subscribed, so removing an unknown handler does nothing.
            remove
            {
                EventHandler Handler = this.Appliquer;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Remove(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.Appliquer, Value, Comparand);
                }
                while (Handler != Comparand);
            }
        }

        /// <summary>
        /// Evènement déclenché lorsque la liste déroulante du composant est déroulée
        /// </summary>
        public event EventHandler DropDown
        {
            // Same compare-and-swap pattern as EvAppliquer, applied to the DropDownListe field.
            add
            {
                EventHandler Handler = this.DropDownListe;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Combine(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.DropDownListe, Value, Comparand);
                }
                while (Handler != Comparand);
            }
            remove
            {
                EventHandler Handler = this.DropDownListe;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Remove(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.DropDownListe, Value, Comparand);
                }
                while (Handler != Comparand);
            }
        }

        /// <summary>
        /// Evènement déclénché lorsque l'on change l'index de la liste déroulante du composant
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            // Same compare-and-swap pattern, applied to the SelectedIndexChangedListe field.
            add
            {
                EventHandler Handler = this.SelectedIndexChangedListe;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Combine(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.SelectedIndexChangedListe, Value, Comparand);
                }
                while (Handler != Comparand);
            }
            remove
            {
                EventHandler Handler = this.SelectedIndexChangedListe;
                EventHandler Comparand;
                do
                {
                    Comparand = Handler;
                    EventHandler Value = (EventHandler)Delegate.Remove(Comparand, value);
                    Handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.SelectedIndexChangedListe, Value, Comparand);
                }
                while (Handler != Comparand);
            }
        }

        /// <summary>
        /// liste énumèrée des liste déroulante du composant
        /// </summary>
        public string Enumeration
        {
            get { return this.avEnum.Enumeration; }
            set { this.avEnum.Enumeration = value; }
        }

        /// <summary>
        /// Titre du composant
        /// </summary>
        public string Title
        {
            get { return this.vNom.Text; }
            set { this.vNom.Text = value; }
        }

        /// <summary>
        /// donnée sélectionnée dans la liste déroulante du composant
        /// </summary>
        public object SelectedItem
        {
            get { return this.avEnum.SelectedItem; }
            set { this.avEnum.SelectedItem = value; }
        }
        private VTooltip tooltip;
        private EventHandler Appliquer = null;
        private EventHandler DropDownListe = null;
        private EventHandler SelectedIndexChangedListe = null;
        private IContainer components = null;
        /// <summary>
        /// Every property above dereferences a child control, so the children must be created here
        /// before any of them is used.
        /// </summary>
        public AutoConfigure()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raise quand on clic sur le bouton pour réaffecter le défaut
        /// </summary>
        private void vDefaut_Click(object sender, EventArgs e)
        {
            this.Affectation();
        }
        /// <summary>
        /// Called both by the default button and by a data change in the drop-down, so an override
        /// changes both paths. Subscribers receive this control and EventArgs.Empty, not the child
        /// that fired. With no subscriber nothing happens.
        /// </summary>
        public virtual void Affectation()
        {
            if (this.Appliquer != null)
            {
                this.Appliquer(this, System.EventArgs.Empty);
            }
        }
        private void avEnum_DataChanged(object sender, EventArgs e)
        {
            this.Affectation();
        }
        /// <summary>
        /// The sender passed on is the drop-down itself, not this control, unlike EvAppliquer.
        /// </summary>
        private void avEnum_DropDown(object sender, EventArgs e)
        {
            if (this.DropDownListe != null)
            {
                this.DropDownListe(sender, e);
            }
        }
        private void avEnum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SelectedIndexChangedListe != null)
            {
                this.SelectedIndexChangedListe(sender, e);
            }
        }
        /// <summary>
        /// components holds only the tooltip. The child controls sit in Controls, and base.Dispose
        /// disposes those.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The width is 401. The label spans 0–174, the drop-down 183–374 and the button 380–401.
        /// The label is anchored both left and right, while the other two are anchored right, so
        /// when the control is widened the label stretches and the drop-down and button stay
        /// against the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.vNom = new MelnoBex.VLabel();
            this.avEnum = new MelnoBex.AvComboBoxEnum();
            this.vDefaut = new MelnoBex.VButton();
            this.components = new System.ComponentModel.Container();
            this.tooltip = new MelnoBex.VTooltip();
            this.components.Add(this.tooltip);
            this.SuspendLayout();
            // vNom
            this.vNom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vNom.BackColor = System.Drawing.SystemColors.Control;
            this.vNom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNom.Location = new System.Drawing.Point(0, 0);
            this.vNom.Name = "vNom";
            this.vNom.Size = new System.Drawing.Size(174, 21);
            this.vNom.TabIndex = 0;
            this.vNom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tooltip.SetToolTip(this.vNom, "");
            // avEnum
            this.avEnum.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.avEnum.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avEnum.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avEnum.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avEnum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avEnum.Enumeration = "";
            this.avEnum.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avEnum.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avEnum.FormattingEnabled = true;
            this.avEnum.Location = new System.Drawing.Point(183, 0);
            this.avEnum.Name = "avEnum";
            this.avEnum.Size = new System.Drawing.Size(191, 21);
            this.avEnum.TabIndex = 1;
            this.tooltip.SetToolTip(this.avEnum, "");
            this.avEnum.SelectedIndexChanged += new System.EventHandler(this.avEnum_SelectedIndexChanged);
            this.avEnum.DropDown += new System.EventHandler(this.avEnum_DropDown);
            this.avEnum.DataChanged += new System.EventHandler(this.avEnum_DataChanged);
            // vDefaut
            this.vDefaut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.vDefaut.IconSize = 32;
            this.vDefaut.ImageFromIconPack = "defaulticon";
            this.vDefaut.Location = new System.Drawing.Point(380, 0);
            this.vDefaut.MultiLineLabel = true;
            this.vDefaut.Name = "vDefaut";
            this.vDefaut.Size = new System.Drawing.Size(21, 21);
            this.vDefaut.TabIndex = 2;
            this.vDefaut.TabStop = false;
            this.tooltip.SetToolTip(this.vDefaut, "Force la reconfiguration par défaut");
            this.vDefaut.UseVisualStyleBackColor = true;
            this.vDefaut.Click += new System.EventHandler(this.vDefaut_Click);
            // AutoConfigure
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vDefaut);
            this.Controls.Add(this.avEnum);
            this.Controls.Add(this.vNom);
            this.Name = "AutoConfigure";
            this.Size = new System.Drawing.Size(401, 21);
            this.tooltip.SetToolTip(this, "");

            this.ResumeLayout(false);
        }
    }
}
