/*
 * Hosts an AvComboBoxEnum that fills the whole control and adapts it to the Listes.ControlSaisie
 * editing contract for choosing an enumeration value. The three constructors differ only in how
 * the inner list is obtained: created blank, created from an enum Type, or supplied by the caller.
 * Each one then adds the list, sizes it and relays its SelectedIndexChanged as DataChanged after
 * EnsureVisibleColumn. Donnee exchanges the selected item as a one-element object array. Font,
 * BackColor and selection values come from the inner list.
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
	/// Zone de saisie par liste déroulante d'une énumération.
	/// </summary>
	public class AvRControlComboBoxEnum : Listes.ControlSaisie, IHotModifiableCtrl
	{
		private AvComboBoxEnum _AvComboBox = null;
		private object _value;

		public AvComboBoxEnum AvComboBox
		{
			get { return _AvComboBox; }
		}

		public AvRControlComboBoxEnum()
		{
			// Unlike the Type overload, this one leaves the list's DropDownStyle at its default.
			_AvComboBox = new AvComboBoxEnum();
			InitializeComponent();
			Controls.Add(_AvComboBox);
			_AvComboBox.BringToFront();
			ISize();
			TailleMin = 23;
			_AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
		}

		public AvRControlComboBoxEnum(Type Enumeration)
		{
			_AvComboBox = new AvComboBoxEnum();
			_AvComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// The enum type is handed to the list as its assembly-qualified name string, before
			// the list is added to Controls.
			_AvComboBox.Enumeration = Enumeration.AssemblyQualifiedName;
			InitializeComponent();
			Controls.Add(_AvComboBox);
			_AvComboBox.BringToFront();
			ISize();
			TailleMin = 23;
			_AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
		}

		public AvRControlComboBoxEnum(AvComboBoxEnum AvComboBox)
		{
			// The caller's list is used as is, keeping its items and style, and becomes a child of
			// this control.
			_AvComboBox = AvComboBox;
			InitializeComponent();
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
			// Keeps the list at the full client size; this runs at construction and on each
			// Resize.
			_AvComboBox.SetBounds(0, 0, Width, Height);
		}

		public override Rectangle DefBounds(System.Drawing.Rectangle rectangle)
		{
			// Widens the editor by 2 pixels on each side and trims 1 pixel top and bottom, so (0,
			// 0, 50, 22) becomes (-2, 1, 54, 20).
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
				// This is a reference comparison only, and storing a value has no effect on the
				// list's selection.
				if (_value != value)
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
			// The first element becomes the selected item; a null or empty array throws instead.
			set { _AvComboBox.SelectedItem = ((object[])value)[0]; }
			get { return new object[] { _AvComboBox.SelectedItem }; }
		}

		public override int SelectionStart
		{
			get { return _AvComboBox.SelectionStart; }
			// Writes are ignored; only the list's current value is reported.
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
				if (_AvComboBox.SelectedItem == null) return 0;
				// Measured on the enum description from EnumDescription, and 0 when nothing is
				// selected.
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

		public void OnDataChanged()
		{
			// Lets callers raise DataChanged for changes that do not come from a selection change.
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}
	}
}
