using System;

namespace Listes
{
	/// <summary>
	/// Saisie d'une quantité entière
	/// </summary>
	public class AvRControlQte : Listes.ControlSaisie , MelnoBex.IHotModifiableCtrl
	{
		private int _Donnee = 0 ;
		/// <summary>
		/// Created at field initialisation so it exists before the constructor and
		/// InitializeComponent use it.
		/// </summary>
		protected MelnoBex.VTextBox _Edit= new MelnoBex.VTextBox();

		/// <summary>
		/// Zone de texte de la saisie
		/// </summary>
		public MelnoBex.VTextBox Edit
		{
			get
			{
				return _Edit ;
			}
		}
		

		public event EventHandler DataChanged;

		/// <summary>
		/// Constructeur
		/// </summary>
		public AvRControlQte()
		{
			// Borderless and non-autosizing so it can be stretched to the whole cell by ISize.
			_Edit.BorderStyle = System.Windows.Forms.BorderStyle.None ;
			_Edit.AutoSize = false ;
			InitializeComponent() ;
			Controls.Add( _Edit ) ;
			_Edit.BringToFront() ;
			_Edit.TextChanged +=new EventHandler(_Edit_TextChanged) ;
		}

		#region "Redefinition"
		/// <summary>
		/// Font de la saisie
		/// </summary>
		public override System.Drawing.Font Font
		{
			get
			{
				return _Edit.Font ;
			}
			set
			{
				_Edit.Font = value ;
			}
		}

		public override System.Drawing.Color BackColor
		{
			get
			{
				return _Edit.BackColor ;
			}
			set
			{
				_Edit.BackColor = value ;
			}
		}

		#endregion

		/// <summary>
		/// Donne ou retourne la valeur contenu dans le control
		/// </summary>
		public override object Donnee
		{
			get 
			{
					// Re-parses the text on every read; unparsable text keeps the last good value
					// because RetounQte falls back to _Donnee.
					_Donnee = RetounQte(_Edit.Text); 
					return _Donnee ; 
					
			}
			set 
			{
				// Throws if the value is null or not a boxed int; the cast does not convert other
				// numeric types.
				_Donnee = (int)value;
				// Zero is shown as an empty box, and an empty box reads back as zero.
				_Edit.Text = AfficheQte(_Donnee) ;
			}
		}
		private void _Edit_TextChanged(object sender, System.EventArgs e)
		{
			// Parsed before raising DataChanged so handlers reading Donnee see the new quantity.
			_Donnee = RetounQte(_Edit.Text); 
			this.EnsureVisibleColumn() ;
			// S'il y a des delagues
			if( DataChanged != null )
				DataChanged( this , EventArgs.Empty ) ;
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "EditBoxSaisie";
			this.Resize += new System.EventHandler(this.EditBoxSaisie_Resize);
			this.ResumeLayout(false);

		}
		private void EditBoxSaisie_Resize(object sender, System.EventArgs e)
		{
			ISize();
		}
		/// <summary>
		/// Retoune ou dÃ©finit le dÃ©but de la sÃ©lection
		/// </summary>
		public override int SelectionStart
		{
			get{ return _Edit.SelectionStart ;}
			set{ _Edit.SelectionStart = value ; }
		}
		/// <summary>
		/// Retoune ou dÃ©finit la longueur de la sÃ©lection
		/// </summary>
		public override int SelectionLength
		{
			get{ return _Edit.SelectionLength ;}
			set{ _Edit.SelectionLength = value ; }
		}
		/// <summary>
		/// Retourne la longueur du texte contenu dans le controle
		/// </summary>
		public override int TextLength
		{
			get{ return _Edit.TextLength ;}
		}
		private void ISize()
		{
			// Redimensionne le controle
			_Edit.SetBounds( 0 , 0 , Width, Height) ;
		}
		/// <summary>
		/// SÃ©lectionne tout
		/// </summary>
		public override void SelectAll()
		{
			_Edit.SelectAll();
		}
		/// <summary>
		/// DÃ©terminer les limites de la dimension de la saisie
		/// </summary>
		/// <param name="rectangle">Rectangle de la zone de la colone rÃ©servÃ©e Ã  la saisie</param>
		/// <returns>le rectangle incorporant les propriÃ©tÃ©s de la colone</returns>
		public override System.Drawing.Rectangle DefBounds(System.Drawing.Rectangle rectangle)
		{
			// Cell rectangle shrinks by three pixels and moves down two, e.g. (0,10,50,20) becomes
			// (0,12,50,17).
			rectangle.Height -= 3 ;
			rectangle.Y += 2 ;
			return rectangle ;
		}
		/// <summary>
		/// Notifie le champ que ses donnÃ©es ont changÃ©
		/// </summary>
		public void OnDataChanged() 
		{
			if (DataChanged != null)
			{
				DataChanged(this, System.EventArgs.Empty);
			}
		}
		/// <summary>
		/// On ajoute rien pour les nombres
		/// </summary>
		public void SelectToCorrect()
		{
		}


		/// <summary>
		/// Permet de Retourner la donnÃ©e en entiers
		/// </summary>
		public int RetounQte( string DonneeSaisie ) 
		{
			try
			{
				// Accepts an optional sign and surrounding spaces; text with decimals, letters or
				// beyond the int range falls back.
				return Convert.ToInt32( DonneeSaisie ) ;
			}
			catch
			{
				// An empty or blank box reads as zero, matching how zero is displayed.
				if( DonneeSaisie.Trim().Length == 0 )
					return 0 ;
				return _Donnee ;
			}
		}


		/// <summary>
		/// Permet d'afficher les entier
		/// </summary>
		public string AfficheQte( int Donnee )
		{
			// Zero is the "no quantity" value and is displayed blank.
			if( Donnee == 0 ) 
				return "" ;
			else
				return Donnee.ToString();
		}
	}
}
