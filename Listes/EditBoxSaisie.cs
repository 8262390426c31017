/*
 * Input control that hosts a borderless text box covering its whole area and forwards selection,
 * font and back color to it. Setting Donnee writes its string form into the box, typing replaces
 * it with the box text, and reading a string value returns it trimmed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;

namespace Listes
{
	public class EditBoxSaisie : ControlSaisie
	{
		#region Gestion des événements de l'editbox

		#region Sélection du texte de l'editbox

		public override int SelectionStart
		{
			get { return _Edit.SelectionStart; }
			set { _Edit.SelectionStart = value; }
		}

		public override int SelectionLength
		{
			get { return _Edit.SelectionLength; }
			set { _Edit.SelectionLength = value; }
		}

		public override int TextLength
		{
			get { return _Edit.TextLength; }
		}
		#endregion


		#endregion

		private object _Donnee = "";
		public override object Donnee
		{
			get
			{
				if (_Donnee is string)
					return ((string)_Donnee).Trim();
				return _Donnee;
			}
			set
			{
				_Edit.Text = Convert.ToString(value);
				_Donnee = value;
			}
		}

		
		protected VTextBox _Edit = new VTextBox();
		public VTextBox Edit
		{
			get { return _Edit; }
		}

		public EditBoxSaisie()
		{
			_Edit.BorderStyle = BorderStyle.None;
			_Edit.AutoSize = false;
			InitializeComponent();
			this.Controls.Add(_Edit);
			_Edit.BringToFront();
			_Edit.TextChanged += new EventHandler(_Edit_TextChanged);
		}

		/// <summary>
		/// Each edit turns Donnee back into the raw text, even if a non-string value was set
		/// before.
		/// </summary>
		void _Edit_TextChanged(object sender, EventArgs e)
		{
			_Donnee = _Edit.Text;
			EnsureVisibleColumn();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "EditBoxSaisie";
			this.Resize += new System.EventHandler(this.EditBoxSaisie_Resize);
			this.ResumeLayout(false);
		}

		private void EditBoxSaisie_Resize(object sender, EventArgs e)
		{
			ISize();
		}


		#region gestion des événements de souris et clavier

		public override void SelectAll()
		{
			_Edit.SelectAll();
		}

		#endregion

		public override Font Font
		{
			get
			{
				return _Edit.Font;
			}
			set
			{
				_Edit.Font = value;
			}
		}

		public override Color BackColor
		{
			get
			{
				return _Edit.BackColor;
			}
			set
			{
				_Edit.BackColor = value;
			}
		}

		/// <summary>
		/// Shrinks the given rectangle by 3 pixels in height and moves it down 2; e.g. (0, 10, 100,
		/// 20) becomes (0, 12, 100, 17).
		/// </summary>
		public override Rectangle DefBounds(Rectangle rectangle)
		{
			rectangle.Height -= 3;
			rectangle.Y += 2;
			return rectangle;
		}

		/// <summary>
		/// Runs on every resize so the text box keeps covering the control.
		/// </summary>
		private void ISize()
		{
			_Edit.SetBounds(0, 0, Width, Height);
		}

	}
}
