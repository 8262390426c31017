using System;
using System.ComponentModel;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Saisie numérique : valeur lisible en entier ou en double, sélection du texte saisi,
    /// événements EventInc / EventDec sur les flèches, DataChanged à chaque changement de valeur.
    /// </summary>
    public class VNumericUpDown : NumericUpDown, IHotModifiableCtrl, IUpdateIU
    {
        #region IHotModifiableCtrl Members
        [Browsable(true), Description("Evénement produit lorsque la valeur principale du contrôle change"), Category("Rensaren Event")]
        public event EventHandler DataChanged;

        public void SelectToCorrect()
        {
            SelectAll();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Evénements
        [Browsable(true), Description("Se produit lors d'un appui sur la flèche haute"), Category("Rensaren Event")]
        public event EventHandler EventInc;

        [Browsable(true), Description("Se produit lors d'un appui sur la flèche basse"), Category("Rensaren Event")]
        public event EventHandler EventDec;
        #endregion

        #region MemberVar
        private bool _ActionFleche = true;
        private bool _SansBordure = false;
        #endregion

        #region Propriety
        /// <summary>
        /// Quand faux, les flèches (boutons et clavier) ne changent plus la valeur.
        /// </summary>
        [Browsable(true), DefaultValue(true), Description("Les flèches modifient la valeur"), Category("Comportement")]
        public bool ActionFleche
        {
            get { return _ActionFleche; }
            set { _ActionFleche = value; }
        }

        [Browsable(true), DefaultValue(false), Description("Saisie sans bordure"), Category("Apparence")]
        public bool SansBordure
        {
            get { return _SansBordure; }
            set
            {
                _SansBordure = value;
                BorderStyle = value ? BorderStyle.None : BorderStyle.Fixed3D;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ValueInt
        {
            get { return Convert.ToInt32(Value); }
            set { Value = Borne(Convert.ToDecimal(value)); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ValueDouble
        {
            get { return Convert.ToDouble(Value); }
            set { Value = Borne(Convert.ToDecimal(value)); }
        }

        public virtual new decimal Maximum
        {
            get { return base.Maximum; }
            set { base.Maximum = value; }
        }

        public virtual new decimal Minimum
        {
            get { return base.Minimum; }
            set { base.Minimum = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return Saisie == null ? 0 : Saisie.SelectionStart; }
            set { if (Saisie != null) Saisie.SelectionStart = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return Saisie == null ? 0 : Saisie.SelectionLength; }
            set { if (Saisie != null) Saisie.SelectionLength = value; }
        }

        [Browsable(false)]
        public int TextLength
        {
            get { return Text.Length; }
        }
        #endregion

        #region Constructor
        public VNumericUpDown()
        {
            ValueChanged += new EventHandler(VNumericUpDown_ValueChanged);
        }
        #endregion

        /// <summary>
        /// Zone de texte interne du NumericUpDown.
        /// </summary>
        private TextBox Saisie
        {
            get
            {
                foreach (Control Ctrl in Controls)
                    if (Ctrl is TextBox) return (TextBox)Ctrl;
                return null;
            }
        }

        private decimal Borne(decimal Valeur)
        {
            if (Valeur > base.Maximum) return base.Maximum;
            if (Valeur < base.Minimum) return base.Minimum;
            return Valeur;
        }

        private void VNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        /// <summary>
        /// Le texte réécrit d'après la valeur. Mono ne remet ChangingText à faux que si le texte change : réécrit à l'identique, il
        /// restait levé et la frappe suivante de l'utilisateur le baissait au lieu d'être prise (« 9 » tapé sur « 6.25 » gardait 6.25).
        /// </summary>
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }

        #region Saisie
        /// <summary>
        /// Sélectionne tout le texte saisi.
        /// </summary>
        public void SelectAll()
        {
            Select(0, Text.Length);
        }

        /// <summary>
        /// Valide le texte tapé pour qu'il devienne la valeur du contrôle. Rien de tapé, le texte reste tel quel : Mono, le réécrivant,
        /// en perdait la sélection (« 115 » tapé sur « 15.00 » sélectionné donnait 11515.00 après un retour à la fenêtre).
        /// </summary>
        public void ForceSaisie()
        {
            if (UserEdit) ValidateEditText();
        }

        /// <summary>
        /// Vrai quand le texte affiché est un nombre compris entre Minimum et Maximum.
        /// </summary>
        public bool IsValidating()
        {
            decimal Valeur;
            if (!decimal.TryParse(Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out Valeur))
                return false;
            return Valeur >= base.Minimum && Valeur <= base.Maximum;
        }
        #endregion

        #region Flèches
        public override void UpButton()
        {
            if (!_ActionFleche) return;
            base.UpButton();
            if (EventInc != null) EventInc(this, EventArgs.Empty);
        }

        public override void DownButton()
        {
            if (!_ActionFleche) return;
            base.DownButton();
            if (EventDec != null) EventDec(this, EventArgs.Empty);
        }
        #endregion

        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode) return;
            ForeColor = CurrentUser.Params.Theme.ParamsCouleurSaisie;
        }
    }
}
