/*
 * Lays out the list control's child panels (search strip, body, totals row, and the vertical and
 * horizontal scroll bars) and its column and super-column header controls. It also derives header
 * and row heights from fonts, keeps the first visible row `_PremierVisible` in step with the
 * vertical scroll bar, and handles the control's focus, key, wheel and form events. `_SizeHeader`
 * is the full relayout: it sizes the headers, places the panels, then calls `_CalculScroll` and
 * `_CalculPosHeader`, which in turn rebuilds the super headers through `_CompositionSupHeader`.
 * `BeginUpdate`/`EndUpdate` bracket batch changes; while `_ImediateModification` is false,
 * `EnsureVisible` neither moves the scroll bar nor repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using MelnoBex;
using utilitaires;
using TemplateObjet;
using Parametre;
using ObnoTor;
using logger;
namespace Listes
{
	public partial class BListView : Control, IUpdateIU
	{

		#region Variable de classe

		/// <summary>
		/// A `test` of 1 shows the vertical scroll bar and 2 hides it; any other value (0 from
		/// `SizeChanged`) keeps the current `_TestScroll`. Every child's layout is suspended so the
		/// many position changes do not each trigger a layout pass. They are resumed in reverse
		/// order before `OnRezisePanlRecherche` runs.
		/// </summary>
		internal void _SizeHeader(int test)
		{
            SuspendLayout();
            bPanel.SuspendLayout();
			tPanel.SuspendLayout();
			vPanelRecherche.SuspendLayout();
			vPanelScrollV.SuspendLayout();
			bvScrollBar.SuspendLayout();
			bhScrollBar.SuspendLayout();
			// Header tops and heights are set first, so the later positioning works on final
			// header sizes.
			_CalculPosHeaderTaille();
			if (test == 1)
			{
				bvScrollBar.Visible = true;		
				vPanelScrollV.Visible = true;
				_TestScroll = true;
			}
			else if (test == 2)
			{
                bvScrollBar.Visible = false;				
				vPanelScrollV.Visible = false;
				_TestScroll = false;
			}
			if (_LigneTotal && !this.tPanel.Visible)
			{
				tPanel.Visible = true;
			}
			else if (!_LigneTotal && this.tPanel.Visible)
			{
				tPanel.Visible = false;
			}
			// The search strip is always placed, 26 px high. Only when `_FenetrePop` is set do the
			// other panels start below it, through this offset.
			int PanelRecherch=0;
			vPanelRecherche.Left = 2;
			vPanelRecherche.Width = this.Width - 4;
			vPanelRecherche.Top = 2;
			vPanelRecherche.Height = 26;
			if(_FenetrePop)
				PanelRecherch = vPanelRecherche.Height;
			bvScrollBar.Top = 0;
			bPanel.Left = 2;
			tPanel.Left = 2;
			vPanelRecherche.Left = 2;
			vPanelRecherche.Width = this.Width - 4;
			// The totals row is one row height plus 3 px.
			tPanel.Height = _Tailleligne + 3;
			// The body leaves room for the vertical bar only while it is shown. Example: `Width`
			// 300 and bar width 17 give `bPanel.Width` 279, and the bar's panel then sits at left
			// 281.
			if (_TestScroll)
			{
				bPanel.Width = this.Width - 4 - bvScrollBar.Width;
			}
			else
			{
				bPanel.Width = Width-4;
			}
			vPanelScrollV.Left = 2 + bPanel.Width;
			vPanelScrollV.Width = bvScrollBar.Width;
			bvScrollBar.Left = 0;
			bhScrollBar.Left = 2;
			// There are three vertical arrangements. With no totals row, the body starts under the
			// search strip. With `Haut`, the totals row sits between the search strip and the
			// body. With `Bas`, it sits at the bottom under the horizontal bar. Example: `Height`
			// 200, no search offset, `tPanel.Height` 23, `Haut`: `tPanel.Top` 2, `bPanel.Top` 25,
			// and the vertical bar panel is 200-4-23 = 173 high.
			if (!_LigneTotal)
			{
				vPanelScrollV.Top = 2+PanelRecherch;				
				bPanel.Top = 2+PanelRecherch;
                vPanelScrollV.Height = Height - 4 - PanelRecherch;
				bhScrollBar.Top = Height-bhScrollBar.Height - 2;
            }
			else
			{
				if (_PosLigneTotal == PosTaille.Haut)
				{
					bPanel.Top = 2 + tPanel.Height+PanelRecherch;
					bhScrollBar.Top = Height-bhScrollBar.Height - 2;
					tPanel.Top = 2+PanelRecherch;
                    vPanelScrollV.Top = 2 + tPanel.Height + PanelRecherch;
                }
				else if (_PosLigneTotal == PosTaille.Bas)
				{
					bPanel.Top = 2+PanelRecherch;
                    vPanelScrollV.Top = 2+PanelRecherch;
					bhScrollBar.Top = Height-bhScrollBar.Height - 2 - tPanel.Height;
					tPanel.Top = Height-tPanel.Height - 2;
				}
                vPanelScrollV.Height = Height - 4 - tPanel.Height-PanelRecherch;
			}			
			// `_CalculScroll` needs the final body width and sets the body height. The horizontal
			// bar then takes the body width, and the headers are shifted left by the scroll value.
			_CalculScroll();
			bhScrollBar.Width = bPanel.Width;
			tPanel.Width = Width - 4;
			_CalculPosHeader(-bhScrollBar.Value);
			bPanel.Invalidate();
			tPanel.Invalidate();
			vPanelRecherche.Invalidate();
			bhScrollBar.ResumeLayout();
			bvScrollBar.ResumeLayout();
			vPanelScrollV.ResumeLayout();
			vPanelRecherche.ResumeLayout();
            tPanel.ResumeLayout();
            bPanel.ResumeLayout();
			ResumeLayout();
			OnRezisePanlRecherche();
        }

		#region sous classe de rendu

		/// <summary>
		/// Draws a row's selection mark as a radio button. The row counts as checked when
		/// `_ListCheck` holds the value in cell `data[Columns.Count]`, one past the last column.
		/// That lookup is done under `_MutexMulti`. Passing `lockTaken` to `Monitor.Enter` makes
		/// `Exit` run only if the lock was actually acquired.
		/// </summary>
		internal void _CheckBox(Graphics interGraphics, Rectangle RectangleCase,
								int TailleLigne, int ligne)
		{
			// Out-of-range rows or no columns draw nothing. This also keeps the
			// `data[Columns.Count]` access within a real row.
			if (ligne < 0 || ligne >= _Items.Count || Columns.Count == 0) return;
			
			int RadioState = 0;
			int Taille = TailleLigne - 4;
			CheckState TreeState = CheckState.Unchecked;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(_MutexMulti, ref lockTaken);

                if (_ListCheck.ContainsKey(_Items[ligne].data[Columns.Count].donnee))
                    TreeState = CheckState.Checked;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(_MutexMulti);
                }
            }
            RECT Rect = new RECT(new Rectangle(RectangleCase.X + 2, RectangleCase.Y + 2,
										RectangleCase.Width - 4, RectangleCase.Height - 4));
			// The state code picks a drawing below: 1 and 5 are the normal unchecked and checked
			// states. They are replaced by 4 and 8 when the control is disabled, or by 2 and 6
			// when the mouse is over this row (`_PreSelect`).
			switch (TreeState)
			{
				case CheckState.Checked: RadioState = 5; break;
				case CheckState.Unchecked: RadioState = 1; break;
                case CheckState.Indeterminate: RadioState = 9; break;
			}
			if (!Enabled)
			{
				switch (TreeState)
				{
					case CheckState.Checked: RadioState = 8; break;
					case CheckState.Unchecked: RadioState = 4; break;
					case CheckState.Indeterminate: RadioState = 12; break;
				}
			}
			else if (_BMouseEnter && ligne == _PreSelect)
			{
				switch (TreeState)
				{
					case CheckState.Checked: RadioState = 6; break;
					case CheckState.Unchecked: RadioState = 2; break;
					case CheckState.Indeterminate: RadioState = 10; break;
				}
			}
			
			// The themed renderer is used only when a theme is active and
			// `bPanel._AfficheCadreSelecte` is set. Otherwise `ControlPaint` draws the classic
			// look, inset one more pixel on each side than the 2 px already taken off the cell.
			if (ThemeRoutines.IsThemeActive() == 1 && bPanel._AfficheCadreSelecte)
			{

				VisualStyleRenderer Renderer = null;
				switch (RadioState)
				{
					case 8: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedDisabled); break;
					case 5: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedNormal); break;
					case 6: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedHot); break;
					case 7: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.CheckedPressed); break;
					case 2: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedHot); break;
					case 4: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedDisabled); break;
					case 1: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedNormal); break;
					case 3: Renderer = new VisualStyleRenderer(VisualStyleElement.Button.RadioButton.UncheckedPressed); break;
				}
				Renderer.DrawBackground(interGraphics, Rect.ToRectangle());
			}
			else
			{
				ButtonState Etat = ButtonState.Normal;
				switch (RadioState)
				{
					case 8: Etat = ButtonState.Checked | ButtonState.Inactive; break;
					case 5: Etat = ButtonState.Checked; break;
					case 6: Etat = ButtonState.Checked; break;
					case 7: Etat = ButtonState.Checked | ButtonState.Pushed; break;
					case 2: Etat = ButtonState.Normal; break;
					case 4: Etat = ButtonState.Inactive; break;
					case 1: Etat = ButtonState.Normal; break;
					case 3: Etat = ButtonState.Pushed; break;
					case 10: Etat = ButtonState.Normal; break;
					case 9: Etat = ButtonState.Normal; break;
					case 11: Etat = ButtonState.Pushed; break;
					case 12: Etat = ButtonState.Inactive; break;
				}
				Rectangle Rect2 = Rect.ToRectangle();
				Rect2.X += 1;
				Rect2.Y += 1;
				Rect2.Width -= 2;
				Rect2.Height -= 2;
				ControlPaint.DrawRadioButton(interGraphics, Rect2, Etat);
			}
		}

        

		/// <summary>
		/// Groups consecutive columns, in display order, that share a `Lieur` into one super header
		/// whose width is the sum of theirs. Example: A(80, L1), B(60, L1), C(50, L2) give two
		/// groups of 140 and 50 px. Because only neighbours are compared, L1, L2, L1 gives three
		/// groups.
		/// </summary>
		private void _CompositionSupHeader(int depart, bool RecalculSupHeader)
		{
			int i;
			_SupEnteteInfo Info;
			SupColumnHeader SuperColumn;
			// Super headers are built only when visible and outside design mode; otherwise any
			// existing ones are taken off the panel.
			if (_SupHeaderVisible && !Parametre.Params.DesignMode)
			{
				if (RecalculSupHeader)
				{
					_InfosSupEntete.Clear();
					//on calcul le supheader
					for (i = 0; i < _Columns.Count; i++)
					{
						//on compare avec la derniere colonne
						if (_InfosSupEntete.Count == 0 || _InfosSupEntete[_InfosSupEntete.Count - 1].Lieur != _Columns[i].Lieur)
						{
							Info = new _SupEnteteInfo();
							Info.Text = _Columns[i].TitreSuperieur;
							Info.SFont = _Columns[i].SFont;
							Info.SAlign = _Columns[i].SAlign;
							Info.Lieur = _Columns[i].Lieur;
							_InfosSupEntete.Add(Info);
						}
						_InfosSupEntete[_InfosSupEntete.Count - 1].Taille += _Columns[i].Width;
						_InfosSupEntete[_InfosSupEntete.Count - 1].BColumnHeaders.Add(_Columns[i]);
					}
					// A group with no title and a single column takes that column's text and
					// becomes `Unique`. A unique header spans both header rows, covers its column
					// header (`BringToFront`), and copies its click, image and tooltip settings.
					foreach (_SupEnteteInfo Inf in _InfosSupEntete)
					{
						if (Inf.Text == "" && Inf.BColumnHeaders.Count == 1)
						{
							Inf.Text = Inf.BColumnHeaders[0].Text;
							Inf.Unique = true;
						}
					}
					//on compare les differents supheader
					if (_SupColumns.Count > _InfosSupEntete.Count)
					{
						for (i = _SupColumns.Count - 1; i >= _InfosSupEntete.Count; i--)
						{
							bPanel.Controls.Remove(_SupColumns[i]);
							_SupColumns[i].Dispose();
							_SupColumns.RemoveAt(i);
						}
					}
					else if (_SupColumns.Count < _InfosSupEntete.Count)
					{
						for (i = _SupColumns.Count; i < _InfosSupEntete.Count; i++)
						{
							SuperColumn = new SupColumnHeader();
							SuperColumn.Click += new EventHandler(columnHeader_Click);
							bPanel.Controls.Add(SuperColumn);
							_SupColumns.Add(SuperColumn);
						}
					}
				}
				//on affecte les valeurs
				int ind = 0;
				int Pos = depart;
				if (_MultiSelect)
				{
					Pos += benColumnCheck0.Width;
				}
				foreach (SupColumnHeader Sup in _SupColumns)
				{
					SuperColumn = Sup;
					if (SuperColumn.Top != 0)
						SuperColumn.Top = 0;
					// When groups are not recomputed, each control keeps its previous column list.
					// `_InfosSupEntete` is still read by index, so its count must match
					// `_SupColumns`.
					if (RecalculSupHeader)
					{
						SuperColumn.BColumnHeaders = _InfosSupEntete[ind].BColumnHeaders;
						SuperColumn.SupEnteteInfo = _InfosSupEntete[ind];
					}
					SuperColumn.Unique = _InfosSupEntete[ind].Unique;
					if (_InfosSupEntete[ind].Unique)
					{
						if (SuperColumn.Height != _TailleSupHeader + _TailleHeader)
							SuperColumn.Height = _TailleSupHeader + _TailleHeader;
						SuperColumn.Cliquable = SuperColumn.BColumnHeaders[0].ControlHeader.Cliquable;
						SuperColumn.ImageAlign = SuperColumn.BColumnHeaders[0].ControlHeader.ImageAlign;
						SuperColumn.ImageIndex = SuperColumn.BColumnHeaders[0].ControlHeader.ImageIndex;
						SuperColumn.ReturnLigne = SuperColumn.BColumnHeaders[0].ReturnLigne;
						SuperColumn.InfoToolTip = SuperColumn.BColumnHeaders[0].InfoToolTip;
						SuperColumn.IInfoToolTip = SuperColumn.BColumnHeaders[0].IInfoToolTip;
						SuperColumn.BringToFront();
					}
					else
					{
						SuperColumn.ReturnLigne = false;
						SuperColumn.ImageIndex = -1;
						SuperColumn.Cliquable = false;
						SuperColumn.InfoToolTip = "";
						SuperColumn.IInfoToolTip = "";
						if (SuperColumn.Height != _TailleSupHeader)
							SuperColumn.Height = _TailleSupHeader;
					}
					if (SuperColumn.Width != _InfosSupEntete[ind].Taille)
						SuperColumn.Width = _InfosSupEntete[ind].Taille;
					if (SuperColumn.Text != _InfosSupEntete[ind].Text)
						SuperColumn.Text = _InfosSupEntete[ind].Text;
					SuperColumn.Font = _InfosSupEntete[ind].SFont;
					if (SuperColumn.TextAlign != _InfosSupEntete[ind].SAlign)
						SuperColumn.TextAlign = _InfosSupEntete[ind].SAlign;
					if (SuperColumn.Left != Pos)
						SuperColumn.Left = Pos;
					Pos += SuperColumn.Width;
					SuperColumn.Invalidate();
					ind++;
				}
			}
			else if (_SupColumns.Count != 0)
			{
				foreach (SupColumnHeader sc in _SupColumns)
				{
					SuperColumn = sc;
					SuperColumn.AllowDrop = false;
					bPanel.Controls.Remove(SuperColumn);
				}
				_SupColumns.Clear();
			}
        }

        /// <summary>
        /// Copies the column tooltip back onto each unique super header. It relies on
        /// `_InfosSupEntete` and `_SupColumns` being aligned by index.
        /// </summary>
        protected void AffecteToolTipMacroColonne()
        {
            int i = 0;
            foreach (SupColumnHeader Sup in _SupColumns)
            {
                if (_InfosSupEntete[i].Unique)
                {
                    Sup.IInfoToolTip = Sup.BColumnHeaders[0].IInfoToolTip;
                }
                i++;
            }
        }

		/// <summary>
		/// Only unique super headers are marked clickable. The click is passed to their single
		/// column, and the column header's image index is then copied back so both show the same
		/// image.
		/// </summary>
		private void columnHeader_Click(object sender, EventArgs e)
		{
			if (((SupColumnHeader)sender).Cliquable)
			{
				((SupColumnHeader)sender).BColumnHeaders[0].PerformClick();
				((SupColumnHeader)sender).ImageIndex = ((SupColumnHeader)sender).BColumnHeaders[0].ControlHeader.ImageIndex;
			}
		}
		
		/// <summary>
		/// Positions headers and always recomputes the super header groups.
		/// </summary>
		internal void _CalculPosHeader(int depart)
		{
			_CalculPosHeader(depart, true);
		}
		
		/// <summary>
		/// Lays headers out left to right from `depart`, which callers pass as minus the horizontal
		/// scroll value. Example: `depart` -30, multi-select with `_TailleCoche` 20, and columns of
		/// 100 and 80: the check header is at -30, the columns at -10 and 90, and the filler at 170
		/// with width `bPanel.Width`-170, or 0 if that is not positive.
		/// </summary>
		internal void _CalculPosHeader(int depart, bool RecalculSupHeader)
		{
			BColumnHeader colcour;
			int Pos = depart;
			//on affecte les valeurs
			if (_MultiSelect)
			{
				if (benColumnCheck0.Left != Pos || benColumnCheck0.Width != _TailleCoche)
				{
					benColumnCheck0.Left = Pos;
					benColumnCheck0.Width = _TailleCoche;
				}
				Pos += benColumnCheck0.Width;
			}
			// Sorting puts list order equal to display order. The loop below and
			// `_CompositionSupHeader` both depend on that.
			ListColumnHeader.TrieDansLOdreDAffichage tO = new ListColumnHeader.TrieDansLOdreDAffichage();
			_Columns.Sort(tO);
			for (int i = 0; i < _Columns.Count; i++)
			{
				colcour = _Columns[i];
				if (colcour.ControlHeader.Left != Pos)
					colcour.ControlHeader.Left = Pos;
				Pos += colcour.ControlHeader.Width;
			}
			_CompositionSupHeader(depart,RecalculSupHeader);
			benColumnHeader0.Left = Pos;
			if (bPanel.Width - Pos > 0)
				benColumnHeader0.Width = bPanel.Width - Pos;
			else
				benColumnHeader0.Width = 0;
		}
		
		/// <summary>
		/// Column headers sit under the super header row when it is visible. The filler and check
		/// headers span the full header height from `_TailleEntete`.
		/// </summary>
		internal void _CalculPosHeaderTaille()
		{
			ListColumnHeader.TrieDansLOdreDAffichage tO = new ListColumnHeader.TrieDansLOdreDAffichage();
			_Columns.Sort(tO);
			//on affecte les valeurs
			foreach (BColumnHeader colcour in _Columns)
			{
				if (!_SupHeaderVisible)
					colcour.ControlHeader.Top = 0;
				else
					colcour.ControlHeader.Top = _TailleSupHeader;
				colcour.ControlHeader.Height = _TailleHeader;
			}
			int Taille = _TailleEntete(); ;
			benColumnHeader0.Top = 0;
			benColumnHeader0.Height = Taille;
			benColumnCheck0.Top = 0;
			benColumnCheck0.Height = Taille;
		}

		/// <summary>
		/// `max` is the total width of columns not marked `BoisMort`, plus the check column in
		/// multi-select. The horizontal bar appears only when that exceeds the body width, and the
		/// body then loses the bar's height.
		/// </summary>
		private void _CalculScroll()
		{
			int max = 0, max2 = 0;
            int PanelRecherch = 0;
            if(_FenetrePop)
                PanelRecherch = vPanelRecherche.Height;
			if (_MultiSelect)
			{
				max += benColumnCheck0.Width;
				max2 += benColumnCheck0.Width;
			}
			foreach (BColumnHeader colcour in _Columns)
			{
				if (!colcour.ControlHeader.BoisMort)
				{
				max += colcour.Width;
					if (max2 < bPanel.Width + bhScrollBar.Value)
						max2 += colcour.Width;
				}
			}
			//on fait apparaitre les scrool h
			if (max > bPanel.Width)
			{
				bhScrollBar.Visible = true;
				if (!_LigneTotal)
                    bPanel.Height = Height - bhScrollBar.Height - 4 - PanelRecherch;
				else
                    bPanel.Height = Height - bhScrollBar.Height - 4 - tPanel.Height - PanelRecherch;

				// When columns shrink while scrolled right, the value drops by the amount the
				// maximum shrinks. Example: body 300, `max` 400, so the new maximum is 100+19 =
				// 119. With an old maximum of 200 and value 150: 300+150 > 400 and 150-(200-119) =
				// 69, so the value becomes 69.
				if (bPanel.Width + bhScrollBar.Value > max)
					if (max - bPanel.Width + 19 < bhScrollBar.Maximum && bhScrollBar.Value - (bhScrollBar.Maximum - (max - bPanel.Width + 19)) >= 0)
					{
						bhScrollBar.Value = bhScrollBar.Value - (bhScrollBar.Maximum - (max - bPanel.Width + 19));
					}
				bhScrollBar.Maximum = max - bPanel.Width + 19;
			}
			else
			{
				bhScrollBar.Maximum = 0;
				bhScrollBar.Visible = false;
				bhScrollBar.Value = 0;
				if (!_LigneTotal)
                    bPanel.Height = Height - 4 - PanelRecherch;
				else
                    bPanel.Height = Height - 4 - tPanel.Height - PanelRecherch;
			}
			// When content is narrower than the body, the vertical bar spans the full inner
			// height. Otherwise it matches the body so it ends above the horizontal bar.
			if (max < bPanel.Width)
			{
				if (!_LigneTotal)
                    bvScrollBar.Height = Height - 4-PanelRecherch;
				else
                    bvScrollBar.Height = Height - 4 - tPanel.Height - PanelRecherch;
			}
			else
				bvScrollBar.Height = bPanel.Height;
		}
		
		/// <summary>
		/// With auto sizing, the header height is the tallest height of a measured space across
		/// column fonts, rounded by `Convert.ToInt32`, plus `_TaillePlusHeader`. Example: 15.6
		/// rounds to 16, and padding 4 gives 20. With no columns only the padding remains.
		/// Measuring errors are swallowed, and the `Graphics` is always disposed.
		/// </summary>
		internal void _CalTailleHeader()
		{
			if (_TailleHeaderAuto)
			{
				float plushaut = 0;
				Graphics g = CreateGraphics();
				try
				{
					//on calcul la taille du header 
					foreach (BColumnHeader Col in _Columns)
					{
						SizeF Taille = g.MeasureString(" ", Col.Font);
						if (Taille.Height > plushaut)
							plushaut = Taille.Height;
					}
					if (_TailleHeader != Convert.ToInt32(plushaut) + _TaillePlusHeader)
						_TailleHeader = Convert.ToInt32(plushaut) + _TaillePlusHeader;
				}
				catch {}
				finally
				{
					g.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Same rule for the super header row, measured with each column header control's font.
		/// </summary>
		internal void _CalSubTailleHeader()
		{
			if (_TailleSupHeaderAuto)
			{
				float plushaut = 0;
				Graphics g = CreateGraphics();
				try
				{
					//on calcul la taille du super header
					foreach (BColumnHeader Col in _Columns)
					{
						SizeF Taille = g.MeasureString(" ", Col.ControlHeader.Font);
						if (Taille.Height > plushaut)
							plushaut = Taille.Height;
					}
					if (_TailleSupHeader != Convert.ToInt32(plushaut) + _TaillePlusHeader)
						_TailleSupHeader = Convert.ToInt32(plushaut) + _TaillePlusHeader;
				}
                catch { }
                finally
                {
                    g.Dispose();
                }
			}
		}
		
		/// <summary>
		/// Row height is the tallest height of a measured "a" across cell fonts, plus
		/// `_TailleEspace` above and below. It is assigned through the `Tailleligne` property
		/// rather than the field.
		/// </summary>
		internal void _CalTailleLigne()
		{
			if (_TailleLigneAuto)
			{
				float plushaut = 0;
				Graphics g = CreateGraphics();
				try
				{
					//on calcul la taille d'une ligne
					foreach (BColumnHeader Col in _Columns)
					{
						SizeF Taille = g.MeasureString("a", Col._ColFont);
						if (Taille.Height > plushaut)
							plushaut = Taille.Height;
					}
					if (_Tailleligne != Convert.ToInt32(plushaut) + _TailleEspace * 2)
						Tailleligne = Convert.ToInt32(plushaut) + _TailleEspace * 2;
                }
				catch { }
				finally
				{
					g.Dispose();
				}
			}
		}
		#endregion
		#endregion

		#region Implementation des méthodes IUpdateIU

		public void RefreshPageList()
		{
			RefreshPageList(true);
		}

		/// <summary>
		/// Recomputes scrolling and header positions without the full panel placement of
		/// `_SizeHeader`. It repaints, raises `ColonnesModifiees`, then calls `SauveBrowse`.
		/// </summary>
		public void RefreshPageList(bool RecalculSupHeader)
		{
			bvScrollBar.SuspendLayout();
			bhScrollBar.SuspendLayout();
			bPanel.SuspendLayout();
			tPanel.SuspendLayout();
            _CalculScroll();
			_CalculPosHeader(-bhScrollBar.Value,RecalculSupHeader);
			bPanel.Invalidate();
			// The totals row is painted at once; the body is only invalidated.
			if (tPanel.Visible) tPanel.Refresh();
            bhScrollBar.Update();
            bvScrollBar.Update();
            vPanelScrollV.Update();
            tPanel.ResumeLayout();
            bPanel.ResumeLayout();
            bhScrollBar.ResumeLayout();
            bvScrollBar.ResumeLayout();
			if (ColonnesModifiees != null) ColonnesModifiees(this, EventArgs.Empty);
			SauveBrowse();
			Invalidate();
		}

		/// <summary>
		/// Must be paired with `EndUpdate`, which resumes these same layouts. Clearing
		/// `_ImediateModification` stops `EnsureVisible` from writing the scroll bar or repainting
		/// in between.
		/// </summary>
		public void BeginUpdate()
		{
			_ImediateModification = false;
			SuspendLayout();
			bPanel.SuspendLayout();
			tPanel.SuspendLayout();
			bvScrollBar.SuspendLayout();
			foreach (BColumnHeader col in _Columns)
			{
				col.ControlHeader.SuspendLayout();
			}
		}

        public void EndUpdate()
		{
			// One scroll unit per row, so the maximum is the last item index (-1 for an empty
			// list).
			bvScrollBar.Maximum = _Items.Count - 1;
			_ImediateModification = true;
			foreach (BColumnHeader col in _Columns)
			{
				col.ControlHeader.ResumeLayout();
			}
			// A valid selection is brought into view; otherwise the list returns to its top.
			if (_Selected >= 0 && _Selected < _Items.Count)
				EnsureVisible(_Selected);
			else
			{
				_PremierVisible = 0;
			}
			_CalculScroll();
			_CalculPosHeader(-bhScrollBar.Value);
			Refresh();
			tPanel.ResumeLayout();
			bPanel.ResumeLayout();
			bvScrollBar.ResumeLayout();
			ResumeLayout();
		}

		/// <summary>
		/// An empty Begin/End pair, used to rerun `EndUpdate`'s scroll, header and repaint work.
		/// </summary>
		public void RefreshColumns()
		{
			BeginUpdate();
			EndUpdate();
		}


		/// <summary>
		/// Moves `_PremierVisible` so that row `index` (clamped into range) fits in the body. A row
		/// above the window becomes the first row. Otherwise `cpt` finds the last row that fits
		/// below the header. If `index` is past it, the loop walks back from `index` to the
		/// earliest first row that still shows it. Example: body 100, header 20, rows of 20: rows
		/// 0–3 fit (h 40..100; row 4 gives 120). For index 6 the walk gives h 40, 60, 80, 100 for
		/// rows 6..3, so `_PremierVisible` becomes 3.
		/// </summary>
		public void EnsureVisible(int index)
		{
			int lg = bvScrollBar.LargeChange;
			if (_Items.Count == 0)
				return;
			if (index >= _Items.Count)
				index = _Items.Count - 1;
			if (index < 0)
				index = 0;
			if (_PremierVisible < 0)
			{
				_PremierVisible = 0;
			}

			if (index < _PremierVisible)
			{
				_PremierVisible = index;
				if (_ImediateModification)
					bvScrollBar.Value = _PremierVisible;
			}
			else
			{
				int h = _TailleEntete();
				int cpt = _PremierVisible;
				for (int i = _PremierVisible; i < _Items.Count; i++)
				{
					h += _Items[i].Height;
					if (h > bPanel.ClientRectangle.Height)
					{
						break;
					}
					cpt = i;
				}
				if (index > cpt)
				{
					h = _TailleEntete();
					for (int i = index; i >= 0; i--)
					{
						h += _Items[i].Height;
						if (h > bPanel.ClientRectangle.Height)
						{
							break;
						}
						_PremierVisible = i;
					}
				}
				if (_PremierVisible < 0)
				{
					_PremierVisible = 0;
				}
				// Near the end, the first row is held at most `LargeChange`+1 rows from the last.
				// Example: 50 items with `LargeChange` 5 cap it at 44.
				if (_PremierVisible >= _Items.Count - lg - 1 && lg > 1)
					_PremierVisible = _Items.Count - lg - 1;
				if (_PremierVisible < 0)
				{
					_PremierVisible = 0;
				}
				if (_ImediateModification)
				{
					// At that cap the bar is pushed to its maximum (last index). Otherwise it
					// follows the first visible row, or `index` in the remaining case.
					if (_PremierVisible == _Items.Count - lg - 1)
					{
						bvScrollBar.Value = _Items.Count - 1;
					}
					else if (_PremierVisible < _Items.Count - lg - 1)
						bvScrollBar.Value = _PremierVisible;
					else
						bvScrollBar.Value = index;
				}
			}
			// on redessine la liste si on la redimensionne qu'elle n'est pas en cour de modification.
			if (_ImediateModification)
				bPanel.Invalidate();
		}

		/// <summary>
		/// `new` hides `Control.Invalidate` instead of overriding it. Calls made through a
		/// `BListView` reference also repaint the totals row and body; calls through a `Control`
		/// reference reach only the base method.
		/// </summary>
		public virtual new void Invalidate()
		{
			if (tPanel.Visible) tPanel.Invalidate();
			bPanel.Invalidate();
			base.Invalidate();
		}

		public void ControlCheckTree()
		{
			_ControlCheckTree(_Items);
		}
		/// <summary>
		/// Throws when the tree list is shorter than the item list. For a checkbox tree column,
		/// each parent's check is reset in `Tag` and its count zeroed, while each checked leaf adds
		/// 2 to its node's `_NBChildCheck`. A parent's count therefore keeps only leaves that come
		/// after it in `_ListTree`.
		/// </summary>
		private void _ControlCheckTree(BListViewItemCollection Items)
		{
			if (Items._ListTree != null && this.Items.Count > Items._ListTree.Count)
			{
				throw new UEG_Exception(0x100005A, new object[0]);
			}
			if (_TreeColumn != null && Items.Count > 0 && _TreeColumn.CheckBox)
			{
				int Index = _TreeColumn.Index;
				for (int i = 0; i < Items._ListTree.Count; i++)
				{
					if (Items._ListTree[i]._NBChild > 0)
					{
                        Items._ListTree[i].data[Index].Tag = CheckState.Unchecked;
						Items._ListTree[i]._NBChildCheck = 0;
					}
					else
					{
						if (Items._ListTree[i].data[Index].Check == CheckState.Checked)
						{
							Items._ListTree[i]._Node._NBChildCheck += 2;
						}
					}
				}
			}
		}
        #endregion

        #region Call de events


        /// <summary>
        /// Full relayout on resize, keeping the current vertical bar visibility (`test` 0).
        /// </summary>
        private void BListView_SizeChanged(object sender, EventArgs e)
		{
			_SizeHeader(0);
		}

		private void bvScrollBar_ValueChanged(object sender, EventArgs e)
		{
            bPanel.Refresh();
			if (tPanel.Visible) tPanel.Invalidate();
		}

		/// <summary>
		/// Turns the thumb position into a target row `LargeChange` rows further on. Resetting
		/// `_PremierVisible` to 0 makes `EnsureVisible` walk back from that target, so it lands at
		/// the bottom. Example: 100 items, `LargeChange` 10, `NewValue` 40 → `EnsureVisible(50)`.
		/// Past 90 the target is held at 99. When only one row is visible, the offset is 0.
		/// </summary>
		private void bvScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
            int nscroll = bvScrollBar.LargeChange;
            //Si il est non visible, on le fait descendre
            if (_PremierVisible - _DernierVisible == 0)
            {
                nscroll = 0;
            }
			int val = 0;
			if (e.NewValue >= _Items.Count - nscroll)
				val = _Items.Count - 1 - nscroll;
			else
				val = e.NewValue;
			_PremierVisible = 0;
			EnsureVisible(val + nscroll);
		}

		/// <summary>
		/// Nothing happens if focus stays inside the control or a validation is running. With a
		/// cell editor active, a failed `ValidetedEdit` hides the editors; a passing one returns
		/// focus to the current column's editor.
		/// </summary>
		private void BListView_Leave(object sender, EventArgs e)
		{
			if (ContainsFocus || _ValidationEncours) return;
			if (_SaisieBox && CaseEditActivate)
			{
				if (!ValidetedEdit(EventArgsEdit.SensValidation.Aucun))
				{
					_ControlSaisies.SetVisibleFalse();
				}
				else
				{
					_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
				}
			}
			else
			{
				_ControlSaisies.SetVisibleFalse();
			}
			bPanel.Invalidate();
		}

		/// <summary>
		/// With editing active and a valid selection, this finds the first editable column for the
		/// selected row. The search starts at column 0 when `_ColSelect` ≤ 0, otherwise at the
		/// current column. The editor's text is selected only if the row is on screen.
		/// </summary>
		private void BListView_Enter(object sender, EventArgs e)
		{
			if (_SaisieBox && CaseEditActivate)
			{
				if (SelectValide())
				{
					if (_ColSelect <= 0)
					{
						for (int i = 0; i < _Columns.Count; i++)
						{
							if (_Columns[i].GetColonneEdit(_Selected))
							{
								ColSelect = i;
								break;
							}
						}
					}
					else
					{
						for (int i = _ColSelect; i < _Columns.Count; i++)
						{
							if (_Columns[i].GetColonneEdit(_Selected))
							{
								ColSelect = i;
								break;
							}
						}
					}
					if (_ColSelect >= 0 && _Items.Count > 0 && _Columns.Count > 0 &&
						_Selected >= _PremierVisible && _Selected <= _DernierVisible)
					{
						_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SelectAll();
					}
				}
			}
			else if (_SaisieBox && !ContainsFocus)
			{
				EditPremiereCase();
			}
			else
			{
				Focus();
			}
			bPanel.Invalidate();
		}

		/// <summary>
		/// A wheel notch moves the window by half of `LargeChange`, stopping at the first or last
		/// row. Example: `LargeChange` 10, first row 20: scrolling down sets it to 25 before
		/// `EnsureVisible` applies its end clamp. Marking the event handled keeps it from reaching
		/// parent controls.
		/// </summary>
		private void BPanel_MouseWheel(object sender,MouseEventArgs e)
		{
            int pas = bvScrollBar.LargeChange;
            if (pas == 0)
            {
                pas = 1;
            }
            if (e.Delta > 0)
            {
                if (this._Items.Count > 0)
                {
                    if ((this._PremierVisible - (pas / 2)) >= 0)
                    {
                        this.EnsureVisible(this._PremierVisible - (pas / 2));
                    }
                    else if (this._PremierVisible > 0)
                    {
                        this.EnsureVisible(0);
                    }
                }
            }
            else if (this._Items.Count > 0)
            {
                if ((this._PremierVisible + (pas / 2)) <= (this._Items.Count - 1))
                {
                    this._PremierVisible += pas / 2;
                    this.EnsureVisible(this._PremierVisible);
                }
                else if (this._PremierVisible < (this._Items.Count - 1))
                {
                    this.EnsureVisible(this._Items.Count - 1);
                }
            }
			if (e is HandledMouseEventArgs) ((HandledMouseEventArgs)e).Handled = true;
		}
		
		/// <summary>
		/// When the selection fill is derived from the outline colour, both fill colours are
		/// recomputed from it, in chain, after a system colour change.
		/// </summary>
		private void BListView_SystemColorsChanged(object sender, EventArgs e)
		{
			if (_CSContour2CSFond)
			{
				_ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
				_ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
			}
		}
		
		/// <summary>
		/// Shifts the headers by the new horizontal value. `Update` paints at once so headers and
		/// body move together during the drag.
		/// </summary>
		private void bhScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			SuspendLayout();
			bPanel.SuspendLayout();
			_CalculPosHeader(-bhScrollBar.Value);
			Invalidate();
			bPanel.ResumeLayout();
			ResumeLayout();
			Update();
		}

		/// <summary>
		/// Type-ahead search runs only when search columns exist and the search strip does not have
		/// focus. Characters above code 16 are appended. With the timeout on, a pause longer than
		/// `_LimiteTimeOutRecherche` ms starts a new text. The upper-cased text is searched; empty
		/// text clears the strip and selects row 0.
		/// </summary>
		private void BListView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (_ColonnesRecherche.Count > 0 && !	vPanelRecherche.ContainsFocus)
			{
				if (e.KeyChar > 16)
				{
					if (_ChampRecherche.Length > 0 && _TimeOutRecherche)
					{
						TimeSpan ts = DateTime.Now - _Oldtime;
						if (ts.TotalMilliseconds > _LimiteTimeOutRecherche)
							ChampRecherche = "";
					}

					ChampRecherche = ChampRecherche + e.KeyChar;
					_Oldtime = DateTime.Now;
				}
				if (_ChampRecherche.Length > 0)
				{
					Search(_ChampRecherche.ToUpper());
				}
				else
				{
					vPanelRecherche.TextRecherche = "";
					if (_Selected != 0)
						Selected = 0;
				}
			}
		}

		/// <summary>
		/// `KeyDown` fires before `KeyPress`, so Backspace (code 8, not appended) reaches
		/// `KeyPress` with the shortened text already in place.
		/// </summary>
		private void BListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Back && !vPanelRecherche.ContainsFocus)
			{
				if (_ChampRecherche.Length > 1)
					ChampRecherche = _ChampRecherche.Substring(0, _ChampRecherche.Length - 1);
				else
					ChampRecherche = "";
				_Oldtime = DateTime.Now;
			}
		}

		/// <summary>
		/// While the containing form is not the active one, each layout repaints the body.
		/// </summary>
		private void BListView_Layout(object sender, LayoutEventArgs e)
		{
			if (FindForm() != Form.ActiveForm)
			{
				bPanel.Invalidate();
			}
		}
        #endregion


        #region Form Call Back

        /// <summary>
        /// Until the control sits on a form, it listens to its topmost ancestor's `ParentChanged`
        /// and tries again when that ancestor is attached. Once a form is found, it hooks `Load`
        /// and `Closed`. If the `VForm` has already loaded, `VBrowse_Load` is called directly
        /// because `Load` will not fire again. Subscriptions on intermediate ancestors are removed.
        /// </summary>
        private void BListView_ParentChanged(object sender, EventArgs e)
        {
            // recupere les elements clients (de la grille )
            if (Parametre.Params.DesignMode) return;
            _Form = FindForm();

            Control top = ((Control)sender).Parent;
            if (top == null) return;
            while (top.Parent != null)
                top = top.Parent;

            if (_Form != null)
            {
                // on fait notre travail au chargement de l'objet
                _Form.Load += new System.EventHandler(OldForm_Load);
                if (_Form is VForm)
                {
                    if ((_Form as VForm).IsLoad)
                    {
                        VBrowse_Load(top, System.EventArgs.Empty);
                    }
                }
                _Form.Closed += new System.EventHandler(OldForm_Closed);
                if (SortColumnAuto != null)
                {
                    SortColumnAuto(this, System.EventArgs.Empty);
                }
            }
            else
                if (top != null)
                {
                    top.ParentChanged += new System.EventHandler(this.BListView_ParentChanged);
                }
            if (sender != top)
                ((Control)sender).ParentChanged -= new System.EventHandler(this.BListView_ParentChanged);
        }

        private void OldForm_Closed(object sender, System.EventArgs e)
        {
            // `_TagSortie` makes `VBrowse_Closed` run once, even if `Closed` was subscribed
            // several times through repeated parent changes.
            if (_TagSortie == 0)
            {
                VBrowse_Closed(sender, e);
                _TagSortie++;
            }
        }

        private void OldForm_Load(object sender, System.EventArgs e)
        {
            VBrowse_Load(sender, e);
        }

        /// <summary>
        /// Empty hook that subclasses override to act when the form loads.
        /// </summary>
        protected virtual void VBrowse_Load(object sender, EventArgs e)
        {
        }
        #endregion



        #region Event dans BListViewItem

        /// <summary>
        /// Calls the counting overload with a counter starting at 0 and discards the result.
        /// </summary>
        protected virtual void CreatePopUp()
        {
            int nbpopup = 0;
            CreatePopUp(ref nbpopup);
        }

        #endregion

    }
}
