/*
 * Draws the totals row of a BListView by painting the parent's donneeTotal cells column by column,
 * in line with the horizontal scroll, and tracks which column the mouse is over. All its state
 * lives on the parent, which must be a BListView, and nothing is painted while the parent's
 * _ImediateModification is false. The parent's _PrintTotal flag is set to true around the
 * _PrintCase calls and reset to false afterward.
 */
using System;
using System.Drawing;
using System.Windows.Forms ;


namespace Listes
{
	[System.ComponentModel.DesignTimeVisible(false)]
	internal class TPanel : Panel
	{
		public TPanel()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint |ControlStyles.AllPaintingInWmPaint |ControlStyles.DoubleBuffer |ControlStyles.OptimizedDoubleBuffer ,true);
			this.SetStyle(ControlStyles.ResizeRedraw , false);

		}

		private void InitializeComponent()
		{
			this.MouseMove += new MouseEventHandler(TPanel_MouseMove);
		}

		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
			BListView Parent = (BListView)base.Parent ;

			if (!Parent._ImediateModification)
				return ;
		
			base.OnPaintBackground (pevent);
		}

		protected override void OnPaint( PaintEventArgs pe )
		{
			BListView Parent = (BListView)base.Parent ;

			if (!Parent._ImediateModification)
				return ;

			Parent.InitTotal();
			using (SolidBrush brush = new SolidBrush(Parent._ColorFondTotal))
				pe.Graphics.FillRectangle(brush, pe.ClipRectangle);

			if (Parent._PosLigneTotal == PosTaille.Bas)				
			{
				pe.Graphics.DrawLine(Parent._PenContour, 0, 1, this.Width , 1 );
			}
			else
			{
				pe.Graphics.DrawLine(Parent._PenContour, 0, this.Height-2, this.Width, this.Height-2);
			}

			// Starts at minus the scroll value so columns line up with the scrolled body; for
			// example, a scroll of 120 puts the first column at x = -120.
			OnPaintLigne( pe.Graphics , -Parent.bhScrollBar.Value , 0 );
		}
		private void OnPaintLigne(System.Drawing.Graphics pe , int X , int W)
		{
			BListView Parent = (BListView)base.Parent ;
			Parent._ForceNondouble = false ;
		
			int H = 0 ;

			// With the totals at the bottom the border lies on row 1, so cells start three pixels
			// down; at the top they start at 0, above the bottom border.
			if (Parent._PosLigneTotal == PosTaille.Bas) H = 3 ;


			StringFormat strFormat = new StringFormat() ;
			strFormat.Trimming = StringTrimming.EllipsisCharacter ;
			strFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show ;

			int Xtot, Ybegin;

			Xtot = X ;
			Ybegin = H;

			Parent._PrintTotal = true ;
			// The multi-select check-box column takes the left edge, so every column shifts right
			// by its width.
			if (Parent._MultiSelect) Xtot += Parent.benColumnCheck0.Width ;

			BColumnHeader Column;
			Rectangle rectan ;

			foreach(object o in Parent._Columns)
			{
				Column = (BColumnHeader)o;
				// Only columns overlapping the visible width are drawn: at Xtot = -50 a 40-wide
				// column is skipped and a 60-wide one is drawn clipped, while Xtot still advances
				// for every column.
				if (Xtot + Column.Width > 0 && Xtot < this.Width)
				{
					rectan = new Rectangle(Xtot, Ybegin, Column.Width, Parent._Tailleligne);

					// on vérifie que la tableau donné en argument soit plus grand que l'index de la colonne demandée
					if (Column.Index < Parent.donneeTotal.data.Length)
					{
						Parent._PrintCase( pe , rectan, Parent.donneeTotal, Column, strFormat , -3 , false ) ;
					}
				}
				Xtot += Column.Width;
			}
			Parent._PrintTotal = false ;
			strFormat.Dispose();

			// Grille Verticale
			if(Parent._GrillVertical) 
			{
				Xtot = X;
				Pen MyPen = new Pen(Parent._ColorGrille);
				if(Parent._MultiSelect) 
				{
					// Grid lines sit at each column's right edge minus the body panel's
					// _Decalageligne and span one row height.
					pe.DrawLine(MyPen,Xtot + Parent.benColumnCheck0.Width - Parent.bPanel._Decalageligne,Ybegin,Xtot + Parent.benColumnCheck0.Width - Parent.bPanel._Decalageligne,Ybegin + Parent._Tailleligne - 1);
					Xtot += Parent.benColumnCheck0.Width;                               
				}
				foreach(object o in Parent._Columns) 
				{
					Column = (BColumnHeader)o;
					if (Xtot + Column.Width > 0 && Xtot < this.Width) 
					{
						pe.DrawLine(MyPen,Xtot + Column.Width - Parent.bPanel._Decalageligne,Ybegin,Xtot + Column.Width - Parent.bPanel._Decalageligne ,Ybegin + Parent._Tailleligne - 1);
					}
					Xtot += Column.Width;
					
				}                
				MyPen.Dispose();
			}

		}

		private void TPanel_MouseMove(object sender, MouseEventArgs e)
		{
			BListView Parent = (BListView)base.Parent ;

			Point Pos = PointToClient(Control.MousePosition) ;
			
			// When the pointer is outside the panel, no column is hovered, which is recorded as
			// -1.
			if (!(Pos.X >= 0 && Pos.X <= this.ClientRectangle.Width && Pos.Y >= 0 && Pos.Y <= this.ClientRectangle.Height ))
			{
				Parent._PreColSelect = -1 ;
			}
			else
			{
				// As in painting, the check box width is added when multi-select is on.
				int Xtmp = -Parent.bhScrollBar.Value ;
				if (Parent._MultiSelect) Xtmp += Parent.benColumnCheck0.Width ;
				int Col  = -1;
				foreach (BColumnHeader Colonne in Parent._Columns)
				{
					if (Pos.X >= Xtmp && Pos.X < Xtmp + Colonne.Width )
					{
						Col = Colonne.Index  ;
						// Repaints only when the hovered column changes and totals exist.
						if (Col != Parent.PreColSelect && Parent.donneeTotal != null)
							this.Invalidate();
						
						Parent._PreColSelect = Col ;
						break ;

					}								
					Xtmp += Colonne.Width;
				}
				// A position past the last column leaves Col at -1.
				Parent._PreColSelect = Col ;
			}

		}


	}




}
