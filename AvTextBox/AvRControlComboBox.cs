/*
 * Hosts one combo box that fills the whole control and adapts it to the Listes.ControlSaisie
 * editing contract. The constructor creates the inner list and forces drop-down-list style. It
 * resizes the list on every Resize and relays its SelectedIndexChanged as DataChanged after
 * EnsureVisibleColumn. Donnee exchanges the selected item as a one-element object array, and Font
 * and BackColor are read and written on the inner list. Callers fill the list through Clear and
 * Add, optionally bracketed by BeginUpdate and EndUpdate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using MelnoBex;

namespace AvTextBox
{
	/// <summary>
	/// Zone de saisie par liste déroulante.
	/// </summary>
	public class AvRControlComboBox : Listes.ControlSaisie, IHotModifiableCtrl
	{
		/// <summary>
		/// Typed as VComboBox, but the constructor creates it as an AvComboBoxEnum and nothing here
		/// reassigns it.
		/// </summary>
		private VComboBox _AvComboBox = null;
		private object _value;

		public VComboBox AvComboBox
		{
			get { return _AvComboBox; }
		}

		public AvRControlComboBox()
		{
			_AvComboBox = new AvComboBoxEnum();
            InitializeComponent();
			// DropDownList lets the user pick only an existing item, not type free text.
			_AvComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			Controls.Add(_AvComboBox);
			_AvComboBox.BringToFront();
			ISize();
			TailleMin = 23;
			_AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
		}

		void vSaisieNum_TextChanged(object sender, EventArgs e)
		{
            EnsureVisibleColumn();
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}

		#region Code généré par le Concepteur de composants

		#region Composant Concepteur

		// REMARQUE : la procédure suivante est requise par le Concepteur de composants
		// Elle peut être modifiée en utilisant le Concepteur de composants.  
		// Ne la modifiez pas en utilisant l'éditeur de code.

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.  
        // Do not modify it using the code editor.
		private void InitializeComponent()
		{
			SuspendLayout();
			// ComboBoxEnumSaisie
			
			Name = "ComboBoxEnumSaisie";
			Resize += new EventHandler(AvRControlNumerique_Resize);
			ResumeLayout(false);

		}
		#endregion

		void AvRControlNumerique_Resize(object sender, EventArgs e)
		{
			ISize();
		}

		public override void SelectAll()
		{
		}

		void ISize()
		{
			// The list takes the full client size at the origin; this runs at construction and on
			// each Resize.
			_AvComboBox.SetBounds(0, 0, Width, Height);
		}

		public override Rectangle DefBounds(System.Drawing.Rectangle rectangle)
		{
			// Widens the editor by 2 pixels on each side and trims 1 pixel top and bottom, so (10,
			// 20, 100, 20) becomes (8, 21, 104, 18).
			rectangle.Height -= 2;
			rectangle.Y += 1;
			rectangle.X -= 2;
			rectangle.Width += 4;
			return rectangle;
		}

		#endregion

		[Category("Données")]
		[DefaultValue(0)]
		[Browsable(true)]
		[Description("Valeur")]
		public object Value 
		{
			get { return _value; }
			set
			{
				// This is a reference comparison, and the stored object is never linked to the
				// list's selection.
				if(_value != value)
				{
					_value = value;
				}
			}

		}

		public override System.Drawing.Font Font
		{
			get { return _AvComboBox.Font; }
			set { _AvComboBox.Font = value; }
		}

		public override Color BackColor
		{
			get { return _AvComboBox.BackColor; }
			set { _AvComboBox.BackColor = value; }
		}

		public override object Donnee
		{
			// The first element becomes the selected item; an empty array throws
			// IndexOutOfRangeException and a null value throws NullReferenceException.
			set { _AvComboBox.SelectedItem = ((object[])value)[0]; }
			get { return new object[] { _AvComboBox.SelectedItem }; }
		}

		public override int SelectionStart
		{
			get { return _AvComboBox.SelectionStart; }
			set { }
		}

		public override int SelectionLength
		{
			get { return _AvComboBox.SelectionLength; }
			set { }
		}

		public override int TextLength
		{
			get
			{
				// Measures the description that EnumDescription returns for the item rather than
				// Text, and returns 0 when nothing is selected.
				if (_AvComboBox.SelectedItem == null) return 0;
				return EnumDescription.ReturnDescription(_AvComboBox.SelectedItem).Length;
			}
		}

        public override void SelectEdit(Listes.BColumnHeader Column, int Ligne)
        {
        }

		public event EventHandler DataChanged;

		public void SelectToCorrect()
		{
		}

		public void Clear()
		{
			AvComboBox.Items.Clear();
		}

        /// <summary>
        /// Items are ComboBoxFormatter objects, so Donnee later returns one of these.
        /// </summary>
        public void Add(AvComboBoxEnum.ComboBoxFormatter Formater)
        {
            AvComboBox.Items.Add(Formater);
        }

		public void BeginUpdate()
		{
			AvComboBox.BeginUpdate();
		}

		public void EndUpdate()
		{
			AvComboBox.EndUpdate();
		}

		public void OnDataChanged()
		{
			// Lets callers raise DataChanged for changes that do not come from a selection change.
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}
	}
}
