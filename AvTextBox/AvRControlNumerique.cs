/*
 * Numeric cell editor that hosts one VNumericUpDown filling the whole control and forwards value,
 * font, color and selection members to it. Donnee reads and writes the value as a double,
 * converting incoming objects with BListView.ConvertDouble. Each ValueChanged of the inner box
 * calls EnsureVisibleColumn and then raises DataChanged. Before editing, SelectEdit picks the
 * decimal places from the column's format and selects all text. Validation calls ForceSaisie on
 * the box and then returns its IsValidating answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using Parametre;
using Listes;

namespace AvTextBox
{
	public class AvRControlNumerique : ControlSaisie, IHotModifiableCtrl
	{
        private VNumericUpDown _AvNumerique = null;
        public VNumericUpDown AvNumerique
        {
            get { return _AvNumerique; }
        }
        public AvRControlNumerique()
            : base()
        {
            // Created before InitializeComponent hooks Resize, because the Resize handler sizes
            // this box.
            _AvNumerique = new VNumericUpDown();
			InitializeComponent();

            // Raises the upper bound to the largest decimal so large amounts are accepted.
            _AvNumerique.Maximum = decimal.MaxValue;
            _AvNumerique.SansBordure = true;
            _AvNumerique.ActionFleche = false;
            Controls.Add(_AvNumerique);
			_AvNumerique.BringToFront();

            // Sizes the box to the current control; later size changes go through the Resize
            // handler.
            ISize();
            TailleMin = 20;
            _AvNumerique.ValueChanged += new EventHandler(vSaisieNum_TextChanged);
        }

        public AvRControlNumerique(int DecimalPlaces)
            : this()
        {
            //  Ne devrait pas servir dans le cas où une datagrid est destinée à afficher principalement du montétaire
            //  voir AvRControlMonetaire
            _AvNumerique.DecimalPlaces = DecimalPlaces;
        }

		private double _value = 0;
		[System.ComponentModel.Category("Données")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Valeur")]
		public double Value 
		{ 
			get { return _AvNumerique.ValueDouble; } 
			set
			{
				// Writes only when the value differs, so setting an equal value leaves the box
				// untouched.
				if (_AvNumerique.ValueDouble != value)
				{
					_AvNumerique.ValueDouble = value;
				}
			}
		}

        public override Font Font
        {
            get
            {
                return _AvNumerique.Font;
            }
            set
            {
                _AvNumerique.Font = value;
            } 
        }

        public override Color BackColor
        {
            get
            {
                return _AvNumerique.BackColor;
            }
            set
            {
                _AvNumerique.BackColor = value;
            }
        }
        
        public override object Donnee
        {
            set
            {
                // The getter hands back a boxed double, so a decimal or string written here is
                // read back as a double.
                _AvNumerique.ValueDouble = BListView.ConvertDouble(value);
            }
            get
            {
                return _AvNumerique.ValueDouble;
            }
        }

        public override int SelectionStart
        {
            set
            {
                _AvNumerique.SelectionStart = value;
            }
            get
            {
                return _AvNumerique.SelectionStart;
            }
        }

        public override int SelectionLength
        {
            set
            {
                _AvNumerique.SelectionLength = value;
            }
            get
            {
                return _AvNumerique.SelectionLength;
            }
        }

        public override int TextLength
        {
            get
            {
                return _AvNumerique.TextLength;
            }

        }

        /// <summary>
        /// Backing delegate for DataChanged; both the ValueChanged handler and OnDataChanged raise
        /// it, and it is null until someone subscribes.
        /// </summary>
        private EventHandler DataChangedEvent;

        public event EventHandler DataChanged
        {
            add { DataChangedEvent += value; }
            remove { DataChangedEvent -= value; }
        }

        private void vSaisieNum_TextChanged(Object sender,EventArgs e)
        {
            EnsureVisibleColumn();
            if (DataChangedEvent != null) DataChangedEvent(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// EditBoxSaisie
			// 
			Name = "EditBoxSaisie";
            this.Resize += new EventHandler(AvRControlNumerique_Resize);
			this.ResumeLayout(false);
		}

        private void AvRControlNumerique_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
            _AvNumerique.SelectAll();
        }
        private void ISize()
        {
            _AvNumerique.SetBounds(0, 0, this.Width, this.Height);
        }
        /// <summary>
        /// Adjusts the cell rectangle: one pixel off top and bottom, two pixels wider on each side;
        /// for example (10,5,100,20) becomes (8,6,104,18).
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

        public override bool OnValidating()
        {
            _AvNumerique.ForceSaisie();
            return _AvNumerique.IsValidating();
        }

        public override void SelectEdit(BColumnHeader Column, Int32 Ligne)
        {
            // Integer formats get 0 decimals, money and plain numeric formats the user's setting,
            // percentages 2; any other format keeps the current decimal places.
            if (Column.FormatChamp == ColumnCasing.Entier
                || Column.FormatChamp == ColumnCasing.Entier0)
            {
                _AvNumerique.DecimalPlaces = 0;
            }
            else
                if ( Column.FormatChamp == ColumnCasing.Monetaire
                    || Column.FormatChamp == ColumnCasing.Numeric
                    || Column.FormatChamp == ColumnCasing.Numeric0)
                {
                    _AvNumerique.DecimalPlaces = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                }
            else
                if (Column.FormatChamp == ColumnCasing.Pourcentage)
                {
                    _AvNumerique.DecimalPlaces = 2;
                }

            this.SelectAll();
        }
        /// <summary>
        /// Lets outside code raise DataChanged without a value change; nothing happens with no
        /// subscribers.
        /// </summary>
        public void OnDataChanged()
        {
            if (DataChangedEvent != null)
            {
                DataChangedEvent(this, EventArgs.Empty);
            }
        }
        public void SelectToCorrect()
        { }

    }
}
