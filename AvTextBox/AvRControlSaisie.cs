/*
 * Cell editor that hosts an AvRecherche search box filling the whole control, either one it
 * creates or one passed in, and forwards choice, font, color, text and selection members to it.
 * Its value is a two-element array: element 0 is the displayed text and element 1 the choice code.
 * Writing that value drops the list down, updates the parent, focuses the box and then calls
 * FixeValeur with the choice and label. Reading it builds a fresh array from the box each time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelnoBex;

using Listes;

namespace AvTextBox
{
    /// <summary>
    /// Correction bug latent. Il faut faire un update car le SelectAll du combo agit indirectement sur le parent.
    /// Bug observé avec le premier refresh (avant les élements de la datagrid).
    /// </summary>
    public class AvRControlSaisie : ControlSaisie
    {
        /// <summary>
        /// Every member dereferences it without a null check, so a constructor must supply a real
        /// instance.
        /// </summary>
        protected AvRecherche _AvRecherche = null;

        public virtual string Choix
        {
            get { return _AvRecherche.Choix; }
            set { _AvRecherche.Choix = value; }
        }

        public virtual long ChoixNo
        {
            get { return _AvRecherche.ChoixNo; }
            set { _AvRecherche.ChoixNo = value; }
        }

        public override Font Font
        {
            get
            {
                return _AvRecherche.vSaisieText.Font;
            }
            set
            {
                _AvRecherche.vSaisieText.Font = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return _AvRecherche.BackColor;
            }
            set
            {
                _AvRecherche.BackColor = value;
            }
        }

        public object[] Donnees 
        { 
            get
            {
                return _AvRecherche.Donnees;
            }
        }

        public override object Donnee
        {
            set
            {
                // Anything that is not an object array is replaced by two empty strings, so null
                // or a single value ends up passing two empty strings to FixeValeur; an array
                // shorter than two elements throws at the indexing below.
                object[] tabvaleur = new object[2] { "", "" };
                if (value is Object[])
                    tabvaleur = (object[])value;

                _AvRecherche.DroppedDown();
                // Needs a parent: on a control not yet placed in a container this line throws.
                Parent.Update();
                _AvRecherche.Focus();
                // Arguments are swapped relative to the array: element 1 goes in as the choice and
                // element 0 as the label, matching what the getter returns.
                _AvRecherche.FixeValeur(Convert.ToString(tabvaleur[1]), Convert.ToString(tabvaleur[0]));
            }
            get
            {
                return new object[] { _AvRecherche.vSaisieText.Text, _AvRecherche.Choix };
            }
        }

        public override string Text
        {
            get
            {
                // Donnee always returns two elements, so this yields the box text; each access
                // builds a new array.
                if (((object[])Donnee).Length > 0)
                    return ((object[])Donnee)[0].ToString();
                else
                    return "";
            }
        }
        public override int SelectionStart
        {
            set
            {
                _AvRecherche.vSaisieText.SelectionStart = value;
            }
            get
            {
                return _AvRecherche.vSaisieText.SelectionStart;
            }
        }

        public override int SelectionLength
        {
            set
            {
                _AvRecherche.vSaisieText.SelectionLength = value;
            }
            get
            {
                return _AvRecherche.vSaisieText.SelectionLength;
            }
        }

        public override int TextLength
        {
            get
            {
                // Reads the inner text box directly rather than going through Donnee.
                return _AvRecherche.vSaisieText.Text.Length;
            }

        }

        public AvRControlSaisie()
            : base()
        {
            _AvRecherche = new AvRecherche();
            InitializeComponent();
            Controls.Add(_AvRecherche);
            _AvRecherche.BringToFront();

            ISize();
            TailleMin = 23;
            _AvRecherche.vSaisieText.TextChanged += new System.EventHandler(vSaisieText_TextChanged);
        }

        /// <summary>
        /// Same setup as the default constructor but wraps the given search box instead of creating
        /// one.
        /// </summary>
        public AvRControlSaisie(AvRecherche AvRecherche)
            : base()
        {
            _AvRecherche = AvRecherche;
            InitializeComponent();
            Controls.Add(_AvRecherche);
            _AvRecherche.BringToFront();

            ISize();
            TailleMin = 23;
            _AvRecherche.vSaisieText.TextChanged += new System.EventHandler(vSaisieText_TextChanged);
        }

        private void vSaisieText_TextChanged(object sender, System.EventArgs e)
        {
            EnsureVisibleColumn();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EditBoxSaisie
            // 
            Name = "EditBoxSaisie";
            this.Resize += new EventHandler(AvRControlSaisie_Resize);
            this.ResumeLayout(false);
        }

        private void AvRControlSaisie_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
            _AvRecherche.vSaisieText.SelectAll();
        }

        private void ISize()
        {
            _AvRecherche.SetBounds(0, 0, this.Width, this.Height);
        }
        /// <summary>
        /// Same adjustment as the numeric editor: (10,5,100,20) becomes (8,6,104,18).
        /// </summary>
        public override Rectangle DefBounds(Rectangle rectangle)
        {
            // On met un petite entrée dans le text box.
            rectangle.Height -= 2;
            rectangle.Y += 1;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        public void ResetObject()
        {
            _AvRecherche.ResetObject();
        }

        /// <summary>
        /// Parameters here are in choice-then-label order, unlike the Donnee array.
        /// </summary>
        public void FixeValeur(string Choix, string Libelle)
        {
            _AvRecherche.FixeValeur(Choix, Libelle);
        }

    }
}
