/*
 * Date-entry field for a list grid: a VTextBox child fills the control, and the control forwards
 * font, colour, selection and text length to it. Donnee writes a DateTime into the box in
 * short-date form, while OnValidating parses the typed text back through FormatDate.GetDate and
 * rewrites it in that form. Every text change calls EnsureVisibleColumn and raises DataChanged.
 * DateTime.MinValue stands for "no date" and is shown as an empty box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Listes;
using MelnoBex ;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de AvRControlDate.
	/// </summary>
	public class AvRControlDate : Listes.ControlSaisie , MelnoBex.IHotModifiableCtrl
	{
		/// <summary>
		/// MinValue means no date. Donnee and OnValidating both map it to an empty box.
		/// </summary>
		private DateTime _value = DateTime.MinValue ;
		[Browsable(true) , DefaultValue(0) , Description("Valeur") , Category("Données")]
		public DateTime Value
		{
			get{ return _value ; }
			set
			{
				if( _value != value )
					_value = value ;
			}
		}
		private MelnoBex.VTextBox _AvDate = null ;

		public override System.Drawing.Font Font
		{
			get{ return _AvDate.Font ; }
			set{ _AvDate.Font = value ; }
		}

		public override System.Drawing.Color BackColor
		{
			get{ return _AvDate.BackColor ; }
			set{ _AvDate.BackColor = value ; }
		}

		public AvRControlDate()
		{

			// Created first because Font, BackColor and ISize all dereference the box.
			_AvDate = new MelnoBex.VTextBox();
			InitializeComponent();
			Controls.Add(_AvDate);
			_AvDate.BringToFront();
			ISize();
			TailleMin = 20 ;
			_AvDate.TextChanged += new System.EventHandler(vSaisieNum_TextChanged);
        }
        

		public override object Donnee
		{
			get
			{
				if( _value != DateTime.MinValue )
					return _value ;
				else
					return DateTime.MinValue ;
			}
			set
			{
				try
				{
					// A null value converts to MinValue and clears the box. A value that cannot be
					// converted throws, and the catch clears it too.
					_value = Convert.ToDateTime( value ) ;
					if( _value != DateTime.MinValue )
						_AvDate.Text = String.Format("{0:d}",_value) ;
					else
						_AvDate.Text = "" ;
				}
				catch
				{
					_value = DateTime.MinValue ;
					_AvDate.Text = "" ;
				}
			}
		}

		private void vSaisieNum_TextChanged(object sender, System.EventArgs e)
		{
			// This runs for every change of the box text, including text written by Donnee and
			// OnValidating.
			this.EnsureVisibleColumn() ;
			if (DataChanged != null)
				DataChanged(this, System.EventArgs.Empty);
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "EditBoxSaisie";
			this.Resize += new System.EventHandler(this.AvRControlNumerique_Resize);
			this.ResumeLayout(false);

		}

		private void AvRControlNumerique_Resize(object sender, System.EventArgs e)
		{
			ISize();
		}
		public override int SelectionStart
		{
			get{ return _AvDate.SelectionStart ;}
			set{ _AvDate.SelectionStart = value ; }
		}
		public override int SelectionLength
		{
			get{ return _AvDate.SelectionLength ;}
			set{ _AvDate.SelectionLength = value ; }
		}
		public override int TextLength
		{
			get{ return _AvDate.TextLength ;}
		}
		public override void SelectAll()
		{
			_AvDate.SelectAll();
		}
		private void ISize()
		{
			_AvDate.SetBounds( 0 , 0 , Width, Height) ;
		}

        public override Rectangle DefBounds( Rectangle rectangle )
        {
            // The column cell is made 2 pixels shorter and 1 lower, and 4 wider and 2 further
            // left, e.g. (10,20,100,18) becomes (8,21,104,16).
            rectangle.Height -= 2 ;
            rectangle.Y += 1 ;
			rectangle.X -= 2 ;
			rectangle.Width += 4 ;
            return rectangle ;
        }

    	/// <summary>
		/// Permet de Valider la saisie
		/// </summary>
		public override bool OnValidating()
		{
			try
			{
				// Empty text clears the value. Otherwise the parsed date is written back in
				// short-date form, which raises DataChanged again. If GetDate throws, false is
				// returned and both the value and the text stay unchanged.
				if( _AvDate.Text != "" )
				{
					_value = TemplateObjet.API.FormatDate.GetDate( _AvDate.Text ) ;
					_AvDate.Text = String.Format("{0:d}",_value) ;
				}
				else
					_value = DateTime.MinValue ;
			}
			catch
			{
				return false ;
			}
			return true ;
		}

        public event EventHandler DataChanged ;

        public void SelectToCorrect()
        {
        }

		/// <summary>
		/// Lets callers raise DataChanged without any change of the text.
		/// </summary>
		public void OnDataChanged()
		{
			if (DataChanged != null)
			{
				DataChanged(this, System.EventArgs.Empty);
			}
		}
	}

}
