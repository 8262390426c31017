/*
 * Lays out a touch keyboard. Build turns each key description into a button and sizes it in square
 * cells of Taille pixels. It then asks the nested PosCarre grid for the first free spot where the
 * button fits, so buttons pack row by row without overlapping. Each button keeps in its Tag the
 * SendKeys text that ConvertKeys builds from the key's sequence, and b_Click sends that text as
 * keystrokes. A new grid is made on each Build call, so the layout depends only on the order of
 * the keys passed in. After placement the control is resized to reach the furthest button edge.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using logger;
using Drawing = System.Drawing;

namespace GestionVte.Tactile
{
    public class ControleTactile : MelnoBex.VUserControl
    {
        /// <summary>
        /// Carré avec des cases dispo ou pas.
        /// On teste les coordonnée pour voir s'il y a de la place.
        /// </summary>
        private class PosCarre
        {
            /// <summary>
            /// Row index where PlaceDispo starts scanning. It only moves forward, so rows above it
            /// are no longer offered, even if some of their cells are still free.
            /// </summary>
            private int _Full = 0;
            /// <summary>
            /// One bool array of _Colonne entries per grid row, where true marks a taken cell. Rows
            /// are added on demand and never removed.
            /// </summary>
            private List<Boolean[]> _ListCase = new List<bool[]>();
            private int _Colonne = 0;

            public PosCarre(int Colonne)
            {
                _Colonne = Colonne;
            }

            private Point SwapPoint(Point p, Boolean Swap)
            {
                if (Swap)
                {
                    Int32 t =  p.X;
                    p.X = p.Y;
                    p.Y = t;
                }

                return p;
            }

            /// <summary>
            /// Reserves a block Tailleblock.X cells wide and Tailleblock.Y cells tall, and returns
            /// its top-left cell. When vertical is false, the size and the returned point are
            /// swapped, so _Colonne limits rows instead of columns. Example with _Colonne 4 and
            /// vertical true on an empty grid: a 2x1 block goes to (0,0), a second 2x1 goes to
            /// (2,0), then a 1x1 finds row 0 full and goes to (0,1).
            /// </summary>
            public Point PlaceDispo(Point Tailleblock, Boolean vertical)
            {
                Tailleblock = SwapPoint(Tailleblock, !vertical);

                // A block wider than the grid cannot fit, so it returns (0,0) without reserving
                // any cell.
                if (Tailleblock.X > _Colonne)
                {
                    return new Point();
                }

                // Tries each free cell from row _Full downward, left to right. The first anchor
                // cell where the whole block is free wins.
                for (Int32 i = _Full; i < _ListCase.Count; i++)
                {
                    Boolean _bCalculFull = true;

                    Boolean[] b = _ListCase[i];
                    for (Int32 j = 0; j < b.Length; j++)
                    {
                        if (!b[j])
                        {
                            Boolean bSelected = true;
                            _bCalculFull = false;

                            for (Int32 k = 0; k < Tailleblock.X; k++)
                            {
                                for (Int32 l = 0; l < Tailleblock.Y; l++)
                                {
                                    // Rows below the grid are created as the test reaches them, so
                                    // a tall block near the bottom can still fit. These rows stay
                                    // in the grid even when the test fails.
                                    if ((i + l) >= _ListCase.Count)
                                        _ListCase.Add(new Boolean[_Colonne]);

                                    // The block would cross the right edge of the grid.
                                    if ((j + k) >= _ListCase[i + l].Length)
                                    {
                                        bSelected = false;
                                        break;
                                    }

                                    if (_ListCase[i + l][j + k] == true)
                                    {
                                        bSelected = false;
                                        break;
                                    }
                                }
                            }

                            if (bSelected)
                            {
                                for (Int32 k = 0; k < Tailleblock.X; k++)
                                {
                                    for (Int32 l = 0; l < Tailleblock.Y; l++)
                                    {
                                        _ListCase[i + l][j + k] = true;
                                    }
                                }

                                return SwapPoint(new Point(j, i), !vertical);
                            }
                        }
                    }

                    // A row with no free cell moves the starting row forward for later calls.
                    if (_bCalculFull && _Full < i) _Full = i;
                }

                // Reached when no anchor fits, including the first call on an empty grid. The
                // block goes to column 0 of new rows added after the existing ones, and the first
                // new row is returned.
                Int32 Ind = _ListCase.Count;
                for (Int32 k = 0; k < Tailleblock.X; k++)
                {
                    for (Int32 l = 0; l < Tailleblock.Y; l++)
                    {
                        _ListCase.Add(new Boolean[_Colonne]);
                        _ListCase[Ind+l][k] = true;
                    }
                }

                return SwapPoint(new Point(0, Ind), !vertical);
            }
        }

        #region Variable de classe

        /// <summary>
        /// Shows each button's key name as its tooltip.
        /// </summary>
        private MelnoBex.VTooltip ToolTactile;
        /// <summary>
        /// Side of one grid cell, in pixels.
        /// </summary>
        private Int32 Taille = Commun.Taille;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructeur
        public ControleTactile()
        {
            InitializeComponent();
        }
        #endregion

        #region Methode
        /// <summary>
        /// Rebuilds all buttons from ToucheTactiles. TailleClavier is the number of cells along the
        /// grid's fixed side. Any failure is rethrown wrapped in UEG_Exception, and layout resumes
        /// in every case.
        /// </summary>
        public void Build(ToucheTactiles ToucheTactiles, Int32 TailleClavier, Boolean vertical)
        {
            try
            {
                SuspendLayout();
                // Children are removed from the end so the remaining indexes stay valid. Each one
                // is disposed because the control no longer holds it.
                for (Int32 i = Controls.Count - 1; i >= 0; i--)
                {
                    Control old = Controls[i];
                    Controls.RemoveAt(i);
                    old.Dispose();
                }

                Point Base = new Point();

                // A new grid for each call, so earlier placements are forgotten.
                PosCarre p = new PosCarre(TailleClavier);

                foreach (ToucheTactile ToucheTactile in ToucheTactiles)
                {
                    MelnoBex.BoutonSansFocus b = new MelnoBex.BoutonSansFocus();

                    // Size in cells. Taille turns it into pixels.
                    Point size = TailleBlock(ToucheTactile.Taille);

                    b.Size = new Size(
                        size.X * Taille,
                        size.Y * Taille);

                    b.Text = ToucheTactile.TextBouton;
                    b.TextAlign = (ContentAlignment)ToucheTactile.AlignementText;
                    b.ImageAlign = (ContentAlignment)ToucheTactile.AlignementImage;
                    b.Image = ToucheTactile.Image;
                    b.Visible = true;

                    ToolTactile.SetToolTip(b, ToucheTactile.Nom);

                    // The same Point now holds the cell position, which is multiplied by Taille
                    // below. Example: Taille 50 and cell (2,0) give a location of (100,0).
                    size = p.PlaceDispo(size, vertical);

                    b.Location = new Point(size.X * Taille, size.Y*Taille);

                    // Tag holds the joined SendKeys text of every key in the sequence. For
                    // example, Control|C followed by Enter gives "^C{ENTER}".
                    String s = "";
                    foreach (Int32 i in ToucheTactile.SequenceTouchess)
                        s += ConvertKeys((Keys)i);

                    b.Tag = s;
                    b.Click += new EventHandler(b_Click);

                    Controls.Add(b);

                    // Base tracks the furthest right and bottom edges, so the control can be sized
                    // to contain all the buttons.
                    if (Base.X < b.Location.X + b.Size.Width) Base.X = b.Location.X + b.Size.Width;
                    if (Base.Y < b.Location.Y + b.Size.Height) Base.Y = b.Location.Y + b.Size.Height;
                }

                this.Size = new Size(Base.X, Base.Y);
            }
            catch (Exception e)
            {
                throw new UEG_Exception(e, 16777265);
            }
            finally 
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Flush lets pending messages run first, then SendWait sends the Tag text and waits until
        /// it is processed. A Tag that is not a string, or is empty, sends nothing.
        /// </summary>
        private void b_Click(object sender, EventArgs e)
        {
            Control c = (Control) sender;
            if (c.Tag is String)
            {
                String s = (String) c.Tag;
                if(s.Length>0)
                {
                    SendKeys.Flush();
                    SendKeys.SendWait(s);
                }
            }
        }

        /// <summary>
        /// Maps xAxB to A cells wide (X) and B cells tall (Y). For example, x2x3 gives (2,3). A
        /// value outside the nine cases leaves that axis at 0.
        /// </summary>
        private Point TailleBlock(TailleBouton TailleBouton)
        {
            Point p = new Point();

            switch (TailleBouton)
            {
                case TailleBouton.x1x1:
                case TailleBouton.x1x2:
                case TailleBouton.x1x3:
                    p.X = 1;
                    break;
                case TailleBouton.x2x1:
                case TailleBouton.x2x2:
                case TailleBouton.x2x3:
                    p.X = 2;
                    break;
                case TailleBouton.x3x1:
                case TailleBouton.x3x2:
                case TailleBouton.x3x3:
                    p.X = 3;
                    break;
            }

            switch (TailleBouton)
            {
                case TailleBouton.x1x1:
                case TailleBouton.x2x1:
                case TailleBouton.x3x1:
                    p.Y = 1;
                    break;
                case TailleBouton.x1x2:
                case TailleBouton.x2x2:
                case TailleBouton.x3x2:
                    p.Y = 2;
                    break;
                case TailleBouton.x1x3:
                case TailleBouton.x2x3:
                case TailleBouton.x3x3:
                    p.Y = 3;
                    break;
            }

            return p;
        }

        /// <summary>
        /// Turns one Keys value into SendKeys syntax. The modifier prefixes % (Alt), ^ (Control)
        /// and + (Shift) come first, in that order, then the key part. Example: Keys.Shift |
        /// Keys.Tab gives "+{TAB}".
        /// </summary>
        public static String ConvertKeys(Keys Keys)
        {
			String s = "";

			if ((Keys & Keys.Alt) == Keys.Alt)
				s += "%";

			if ((Keys & Keys.Control) == Keys.Control)
				s += "^";

			if ((Keys & Keys.Shift) == Keys.Shift)
				s += "+";

			// Only the key code bits choose the case, so modifiers do not change which named key
			// is picked.
			switch (Keys & Keys.KeyCode)
			{
				case Keys.Back:
					s += "{BS}";
					break;
                case Keys.CapsLock:
                    s += "{CAPSLOCK}";
                    break;
				case Keys.Enter:
					s += "{ENTER}";
					break;
				case Keys.Tab:
					s += "{TAB}";
					break;

				case Keys.Decimal:
					s += "{.}";
					break;
				case Keys.Cancel:
					s += "{BREAK}";
					break;
				case Keys.Delete:
					s += "{DEL}";
					break;
				case Keys.Down:
					s += "{DOWN}";
					break;
				case Keys.End:
					s += "{END}";
					break;
				case Keys.Escape:
					s += "{ESC}";
					break;
				case Keys.Help:
					s += "{HELP}";
					break;
				case Keys.Home:
					s += "{HOME}";
					break;
				case Keys.Insert:
					s += "{INS}";
					break;
				case Keys.Left:
					s += "{LEFT}";
					break;
				case Keys.NumLock:
					s += "{NUMLOCK}";
					break;
				case Keys.PageDown:
					s += "{PGDN}";
					break;
				case Keys.PageUp:
					s += "{PGUP}";
					break;
				case Keys.PrintScreen:
					s += "{PRTSC}";
					break;
				case Keys.Right:
					s += "{RIGHT}";
					break;
				case Keys.Scroll:
					s += "{SCROLLLOCK}";
					break;
				case Keys.Up:
					s += "{UP}";
					break;

				case Keys.F1:
				case Keys.F2:
				case Keys.F3:
				case Keys.F4:
				case Keys.F5:
				case Keys.F6:
				case Keys.F7:
				case Keys.F8:
				case Keys.F9:
				case Keys.F10:
				case Keys.F11:
				case Keys.F12:
				case Keys.F13:
				case Keys.F14:
				case Keys.F15:
				case Keys.F16:
					// Function keys use their enum name, so F5 gives "{F5}".
					s += "{" + (Keys & Keys.KeyCode).ToString() + "}";
					break;


				case Keys.Add:
					s += "{ADD}";
					break;
				case Keys.Subtract:
					s += "{SUBTRACT}";
					break;
				case Keys.Multiply:
					s += "{MULTIPLY}";
					break;
				case Keys.Divide:
					s += "{DIVIDE}";
					break;

				// Numeric keypad digits are sent as plain digit characters.
				case Keys.NumPad0:
					s += "0";
					break;
				case Keys.NumPad1:
					s += "1";
					break;
				case Keys.NumPad2:
					s += "2";
					break;
				case Keys.NumPad3:
					s += "3";
					break;
				case Keys.NumPad4:
					s += "4";
					break;
				case Keys.NumPad5:
					s += "5";
					break;
				case Keys.NumPad6:
					s += "6";
					break;
				case Keys.NumPad7:
					s += "7";
					break;
				case Keys.NumPad8:
					s += "8";
					break;
				case Keys.NumPad9:
					s += "9";
					break;

				default:
					// Other keys become the character with the same code. The int to char cast
					// keeps only the low 16 bits, which drops the modifier flags, so Control|C
					// gives 'C' after the ^ prefix.
					s += ((Char)(Int32)Keys).ToString();
					break;
			}

			return s;
		}


		#endregion

        #region Code généré

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ToolTactile = new MelnoBex.VTooltip();
            this.SuspendLayout();
            // 
            // ControleTactile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "ControleTactile";
            this.Size = new System.Drawing.Size(267, 154);
            this.ToolTactile.SetToolTip(this, "");
            this.ResumeLayout(false);
        }

        #endregion
	}
}
