/*
 * A label whose text is one of fourteen captions read from
 * Parametre.CurrentUser.Params.Comportement, chosen by TableNumber. Init maps the chosen enum
 * member to a caption, writes it into Text, and stores in Comportement a static handler that
 * re-reads that same caption. When UpdateIU runs outside design mode, it calls the base update and
 * then invokes Comportement, so the label picks up any change made to the caption since. Init runs
 * once in the constructor for the default Cat1 and again on every TableNumber assignment, so
 * Parametre.CurrentUser is already read when the control is created.
 */
using System;
using System.ComponentModel;

using TemplateObjet;
using MelnoBex;


namespace AvTextBox
{
    public class AvCustomLabel : VLabel
    {
        #region enum


        /// <summary>
        /// Each member selects one caption field and its matching handler in Init. A new member
        /// needs a new case there; otherwise, assigning it leaves the previous Text and
        /// Comportement in place.
        /// </summary>
        public enum table
        {
            Cat1,
            Cat2,
            Cat3,
            Cat4,
            Niv1,
            Niv2,
            Niv3,
            Niv4,
            TarificationA,
            TarificationB,
            TarificationC,
            TarificationD,
            TarificationE,
            TarificationF
        }
        #endregion

        #region Propriétés

        /// <summary>
        /// DefaultValue(table.Cat1) matches the field initializer, so the designer persists
        /// TableNumber only for the other members. The setter always calls Init, even when the
        /// value is unchanged, so assigning it also reloads the caption at once.
        /// </summary>
        [Category("Browse"), DefaultValue(table.Cat1),
           Browsable(true), Description("Renseigne la table sur laquelle travailler")]
        public table TableNumber
        {
            get
            {
                return _TableNumber;
            }
            set
            {
                _TableNumber = value;
                Init();
            }
        }

        /// <summary>
        /// Holds the refresh handler that UpdateIU invokes. It is hidden from the property grid and
        /// from designer serialization because Init assigns it from TableNumber, and a value set
        /// from outside lasts only until the next TableNumber assignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public EventHandler Comportement
        {
            get
            {
                return _Comportement;
            }
            set
            {
                _Comportement = value;
            }
        }

        #endregion


        #region variables
        /// <summary>
        /// Null only until the constructor's Init call assigns the Cat1 handler.
        /// </summary>
        private EventHandler _Comportement = null;
        private table _TableNumber = table.Cat1;
        #endregion

        /// <summary>
        /// Never assigned in the shown code, so Dispose skips it while it stays null.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        #region Constructeur

        public AvCustomLabel():
            base()
        {
            // InitializeComponent sets the 56x13 size before Init loads the first caption.
            InitializeComponent();
            Init();

        }
        #endregion

        #region Implemantation de l'interface

        /// <summary>
        /// Example: with TableNumber = Niv2, Init has put Niveau2 into Text and PComportementN2
        /// into Comportement. Each later UpdateIU outside design mode reads Niveau2 again, so a
        /// changed caption appears without reassigning TableNumber.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            // In design mode the method returns before base.UpdateIU, so neither the base update
            // nor the caption refresh happens there.
            if (Parametre.Params.DesignMode)
                return;

            base.UpdateIU(UserConfort);

            // The label itself is passed as sender because the static handlers cast sender to
            // AvCustomLabel to reach Text.
            if (Comportement != null)
                Comportement(this, EventArgs.Empty);
        }
        #endregion

        #region methodes

        private void Init()
        {
            // Every enum member has a case; a cast value outside the enum matches none and leaves
            // Text and Comportement unchanged.
            switch (_TableNumber)
            {
                case table.Cat1:
                    Text = Parametre.CurrentUser.Params.Comportement.Categorie1;
                    Comportement = PComportementC1;
                    break;
                case table.Cat2:
                    Text = Parametre.CurrentUser.Params.Comportement.Categorie2;
                    Comportement = PComportementC2;
                    break;
                case table.Cat3:
                    Comportement = PComportementC3;
                    Text = Parametre.CurrentUser.Params.Comportement.Categorie3;
                    break;
                case table.Cat4:
                    Text = Parametre.CurrentUser.Params.Comportement.Categorie4;
                    Comportement = PComportementC4;
                    break;
                case table.Niv1:
                    Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
                    Comportement = PComportementN1;
                    break;
                case table.Niv2:
                    Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
                    Comportement = PComportementN2;
                    break;
                case table.Niv3:
                    Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
                    Comportement = PComportementN3;
                    break;
                case table.Niv4:
                    Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
                    Comportement = PComportementN4;
                    break;
                case table.TarificationA:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationA;
                    Comportement = PComportementTA;
                    break;
                case table.TarificationB:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationB;
                    Comportement = PComportementTB;
                    break;
                case table.TarificationC:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationC;
                    Comportement = PComportementTC;
                    break;
                case table.TarificationD:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationD;
                    Comportement = PComportementTD;
                    break;
                case table.TarificationE:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationE;
                    Comportement = PComportementTE;
                    break;
                case table.TarificationF:
                    Text = Parametre.CurrentUser.Params.Comportement.TarificationF;
                    Comportement = PComportementTF;
                    break;
            }

        }

        /// <summary>
        /// Each handler below reads exactly the same field as its case in Init. Being static, they
        /// reach the label only through sender, and a sender that is not an AvCustomLabel makes the
        /// cast throw InvalidCastException.
        /// </summary>
        private static void PComportementC1(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Categorie1;
        }
        private static void PComportementC2(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Categorie2;
        }
        private static void PComportementC3(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Categorie3;
        }
        private static void PComportementC4(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Categorie4;
        }
        private static void PComportementN1(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
        }
        private static void PComportementN2(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
        }
        private static void PComportementN3(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
        }
        private static void PComportementN4(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
        }
        private static void PComportementTA(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationA;
        }
        private static void PComportementTB(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationB;
        }
        private static void PComportementTC(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationC;
        }
        private static void PComportementTD(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationD;
        }
        private static void PComportementTE(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationE;
        }
        private static void PComportementTF(object sender, EventArgs e)
        {
            ((AvCustomLabel)sender).Text = Parametre.CurrentUser.Params.Comportement.TarificationF;
        }

        /// <summary>
        /// Disposes components only on explicit disposal and when it exists, then always lets the
        /// base release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(56, 13);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Hides base Text from the property grid and from designer serialization, so a form never
        /// stores a fixed caption; the value shown comes from Init and the Comportement handlers.
        /// Reads and writes pass straight to base.Text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text
        {
            get { return base.Text; } set { base.Text = value; }
        }
    }
}
