/*
 * Paints one cell of the list control onto a supplied Graphics. It picks the background and text
 * colours from row parity, selection, hover and the cell's style entry, then fills the cell. It
 * then draws tree connector lines and an expand glyph in the tree column, a check box in check
 * columns, and an optional style image and border, narrowing the cell rectangle after each so the
 * text lands in what remains. Along the way it writes shared state: the caller's StringFormat
 * alignment and flags, the tooltip of the panel under the pointer, and, for the selected cell
 * while editing is active, the bounds, content and focus of the matching edit control, which then
 * replaces the drawn text.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Parametre;
using TemplateObjet;
using utilitaires;
using LoadResources;
using RepGestionSQL;
using DalvaFen;

#endregion

namespace Listes
{
	#region BListView

	public partial class BListView : System.Windows.Forms.Control, IUpdateIU
	{
        /// <summary>
        /// ligne is the row index; -3 selects the totals colours and tPanel, and any negative value
        /// skips tree and check box drawing. multiselect forces the selected look. RectangleCase is
        /// a struct copy, so the narrowing below stays local, but format is mutated and keeps its
        /// new alignment and flags after return.
        /// </summary>
        internal void _PrintCase(System.Drawing.Graphics interGraphics, System.Drawing.Rectangle RectangleCase, BListViewItem item, BColumnHeader column, System.Drawing.StringFormat format, int ligne, bool multiselect)
		{
			// b is the column's slot in item.data and is compared with _PreColSelect, while c is
			// its position, used for _Columns, _ColSelect and the tree column test.
			int b = column.Index;
			int c = column.PosIndex;
			BListViewModule d = item.data[b];

			// Background, first pass: the totals row takes _ColorFondTotal. With alternating rows
			// on, rows alternate between the two line colours unless the cell's style sets its own
			// back colour. Otherwise every row starts from _BackColor_ligne2 or the style colour.
			if (ligne == -3)
				_Selb.Color = _ColorFondTotal;
			else if (_UneLigneSur_2) 
            {
				// A style entry applies only when d.Apparence indexes inside _StyleCase; the same
				// guard precedes every _StyleCase lookup below.
				if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
				{
					if (_StyleCase[d.Apparence]._ColorStyleDefaut)
					{
                        // Parity comes from the low bit: row 4 gives 0 and takes
                        // _BackColor_ligne1, row 5 takes _BackColor_ligne2.
                        if ((ligne & 1) == 0)
                            _Selb.Color = _BackColor_ligne1;
                        else
                            _Selb.Color = _BackColor_ligne2;
					}
					else
						_Selb.Color = _StyleCase[d.Apparence]._BackColor;
				}
				else if ((ligne & 1) == 0)
                    _Selb.Color = _BackColor_ligne1;
                else
                    _Selb.Color = _BackColor_ligne2;

			} 
            else 
            {
				if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
				{
					if (_StyleCase[d.Apparence]._ColorStyleDefaut)
					{
						_Selb.Color = _BackColor_ligne2;
					}
					else
						_Selb.Color = _StyleCase[d.Apparence]._BackColor;
				}
				else
					_Selb.Color = _BackColor_ligne2;
			}

			// Second pass overrides the first. A selected row, or one flagged by multiselect,
			// takes the selection colour, dimmed through HLS_Transform when the control lacks
			// focus and _HyperSelection is off. Otherwise the pre-selected row takes
			// _ColorPreSelectFond unless the header is deactivated.
			if ((ligne == _Selected || multiselect) && _ActiveSelection)
			{
				if (!ContainsFocus && !_HyperSelection)
				{
					_Selb.Color = utilitaires.Drawsplus.HLS_Transform(_ColorSelectFond, 0, -100);
				}
				else
				{
					// With focus, a style entry that does not use default colours supplies its own
					// _SelectBackColor instead of _ColorSelectFond.
					if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
					{
						if (_StyleCase[d.Apparence]._ColorStyleDefaut)
						{
							_Selb.Color = _ColorSelectFond;
						}
					    else
							_Selb.Color = _StyleCase[d.Apparence]._SelectBackColor;
					}
					else
						_Selb.Color = _ColorSelectFond;
				}
			}
			else if (ligne == _PreSelect && _ActivePreSelection && !_DesactiveHeader)
			{
				_Selb.Color = _ColorPreSelectFond;
			}

			// Text colour: a disabled control always uses _ColorDisable. Otherwise a style with
			// its own writing supplies _ForeColor, the totals row uses _ColorTotal, and every
			// other row uses the column foreground at position c.
			if (Enabled)
				if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
				{
					if (!_StyleCase[d.Apparence]._EcritureStyleDefaut)
						_Bush.Color = _StyleCase[d.Apparence]._ForeColor;
                    else if (ligne != -3)
						_Bush.Color = _Columns[c]._ColForeColor;
                    else
					{
						_Bush.Color = _ColorTotal;
					}
				}
                else if (ligne != -3)
					_Bush.Color = _Columns[c]._ColForeColor;
                else
				{
					_Bush.Color = _ColorTotal;
				}
			else
			{
				_Bush.Color = _ColorDisable;
			}

        
			System.Drawing.Rectangle interRectangle;
			if (_Selb != null)
			{
				// The fill is shifted left by bPanel._Decalageligne; the later drawing uses
				// RectangleCase unshifted.
				interRectangle = RectangleCase;
				interRectangle.X = RectangleCase.X - bPanel._Decalageligne;
                // The cell being edited gets a highlighted variant of its background; the edit
                // control later copies this same colour.
                if (_SaisieBox && ligne == _Selected && c == _ColSelect && ContainsFocus && !vPanelRecherche.ContainsFocus && CaseEditActivate)
                        _Selb.Color = utilitaires.Drawsplus.HLSSelect(_Selb.Color);
                interGraphics.FillRectangle(_Selb, interRectangle);
			}

			// Alignment defaults to the column's; a style whose _AlignCol is false substitutes its
			// own _TextAlign.
			ContentAlignment interContentAlignment = column._ColAlign;

			if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
			{
                if (!_StyleCase[d.Apparence]._AlignCol)
					interContentAlignment = _StyleCase[d.Apparence]._TextAlign;
                else
					interContentAlignment = column._ColAlign;
			}

			// These are the insets reserved by an image: left, right, top and bottom in that
			// order. They stay zero when no image is drawn and are subtracted from the text area
			// near the end.
			int _Decalagevertical = 0;
			int _Decalagexseulement = 0;
			int _DecalageHaut = 0;
			int _DecalageHautseulement = 0;

			// Splits the ContentAlignment into the caller's StringFormat, vertical part into
			// LineAlignment and horizontal part into Alignment. The values remain in that object
			// for whatever the caller draws with it next.
			switch (interContentAlignment)
			{
				case ContentAlignment.BottomCenter:
					format.LineAlignment = System.Drawing.StringAlignment.Far;
					format.Alignment = System.Drawing.StringAlignment.Center;
					break;
				case ContentAlignment.BottomLeft:
					format.LineAlignment = System.Drawing.StringAlignment.Far;
					format.Alignment = System.Drawing.StringAlignment.Near;
					break;
				case ContentAlignment.BottomRight:
					format.LineAlignment = System.Drawing.StringAlignment.Far;
					format.Alignment = System.Drawing.StringAlignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					format.LineAlignment = System.Drawing.StringAlignment.Center;
					format.Alignment = System.Drawing.StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					format.LineAlignment = System.Drawing.StringAlignment.Center;
					format.Alignment = System.Drawing.StringAlignment.Near;
					break;
				case ContentAlignment.MiddleRight:
					format.LineAlignment = System.Drawing.StringAlignment.Center;
					format.Alignment = System.Drawing.StringAlignment.Far;
					break;
				case ContentAlignment.TopCenter:
					format.LineAlignment = System.Drawing.StringAlignment.Near;
					format.Alignment = System.Drawing.StringAlignment.Center;
					break;
				case ContentAlignment.TopLeft:
					format.LineAlignment = System.Drawing.StringAlignment.Near;
					format.Alignment = System.Drawing.StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					format.LineAlignment = System.Drawing.StringAlignment.Near;
					format.Alignment = System.Drawing.StringAlignment.Far;
					break;
			}

			// Tree decoration and check boxes are drawn only for non-negative rows; negative rows
			// go straight to the image and text.
			if (ligne >= 0)
			{
				if (_TreeColumn != null)
				{
                    // Only the tree column is indented, by one row height per level. At Height 18
                    // and NiveauAbs 2, DecalageTree is 36 pixels.
                    if (c == _TreeColumn.PosIndex)
                    {
                        Int32 DecalageTree = RectangleCase.Height * item.NiveauAbs;

                        // RectangleTree is the square slot just left of the indented start, which
                        // belongs to the item's own level; the glyph and connectors go there.
                        System.Drawing.Rectangle RectangleTree = new System.Drawing.Rectangle(RectangleCase.X + DecalageTree - RectangleCase.Height, RectangleCase.Y, RectangleCase.Height, RectangleCase.Height);
                        System.Drawing.Pen crayon = new System.Drawing.Pen(System.Drawing.SystemColors.GrayText, 1F);
                        crayon.DashStyle = DashStyle.Dot;

                        // Items with _Niveau zero get no connectors and no glyph; everything up to
                        // the pen's disposal sits inside this test.
                        if (item._Niveau != 0)
                        {
                            // The horizontal stub runs from just right of the square's centre to
                            // its right edge, one pixel above the middle.
                            interGraphics.DrawLine(crayon, RectangleTree.X + RectangleTree.Width / 2 + 1, RectangleTree.Y + RectangleTree.Height / 2 - 1, RectangleTree.X + RectangleTree.Width - 1, RectangleTree.Y + RectangleTree.Height / 2 - 1);

                            BListViewItem TempItem;
                            System.Drawing.Rectangle TempRectangle;

                            TempItem = item;
                            TempRectangle = new System.Drawing.Rectangle(RectangleTree.Location, RectangleTree.Size);

                            // Walks up through _Node, moving the square one row height left per
                            // step. At each level whose item has a _Node, a full-height vertical
                            // line is drawn if that item has a _NodeSuivant. The item itself, when
                            // it has none, gets only the upper half, which ends the branch. The
                            // walk stops when _Node is null.
                            do
                            {
                                if (TempItem._Node != null)
                                {
                                    if (TempItem._NodeSuivant != null)
                                        interGraphics.DrawLine(crayon, TempRectangle.X + TempRectangle.Width / 2 - 1, TempRectangle.Y, TempRectangle.X + TempRectangle.Width / 2 - 1, TempRectangle.Y + TempRectangle.Height - 1);
                                    else if (TempItem == item)
                                        interGraphics.DrawLine(crayon, TempRectangle.X + TempRectangle.Width / 2 - 1, TempRectangle.Y, TempRectangle.X + TempRectangle.Width / 2 - 1, TempRectangle.Y + TempRectangle.Height / 2);
                                }

                                TempItem = TempItem._Node;
                                TempRectangle.X -= TempRectangle.Height;

                            }
							while (TempItem != null);

							// The glyph needs a row index inside _Items and at least one child. A
							// non-negative _Niveau selects the opened form, a negative one the
							// closed form.
							if (ligne < _Items.Count)
							{
								if (item._NBChild > 0)
								{
									int _Type;
									if (item._Niveau >= 0)
										_Type = 2;
									else
										_Type = 1;

									// With visual styles active, the themed tree glyph fills
									// RectangleTree. Otherwise a centred "-" or "+" is written in
									// the control's font and fore colour.
									if (utilitaires.ThemeRoutines.IsThemeActive() == 1)
									{
                                        System.Windows.Forms.VisualStyles.VisualStyleRenderer _Ren = null;

                                        if (item._Niveau >= 0)
                                            _Ren = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened);
                                        else
                                            _Ren = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed);

										_Ren.DrawBackground(interGraphics, RectangleTree);
									}
									else
									{
                                        using (System.Drawing.StringFormat _SF = new System.Drawing.StringFormat())
                                        using (System.Drawing.SolidBrush _SB = new System.Drawing.SolidBrush(this.ForeColor))
                                        {
                                            _SF.LineAlignment = System.Drawing.StringAlignment.Center;
                                            _SF.Alignment = System.Drawing.StringAlignment.Center;
                                            if (_Type == 2)
                                                interGraphics.DrawString("-", Font, _SB, RectangleTree, _SF);
                                            else
                                                interGraphics.DrawString("+", Font, _SB, RectangleTree, _SF);
                                        }
                                    }
								}
							}
						}
						// The pen is created for every tree-column cell, including level-zero
						// items, so it is disposed here on both paths.
						crayon.Dispose();
						// The indent is removed from the cell so the check box, image and text all
						// start after it.
						RectangleCase.X += DecalageTree;
						RectangleCase.Width -= DecalageTree;
					}
				}

				// Check columns read the state from d.Tag; any Tag that is not a CheckState counts
				// as Unchecked.
				if (column._CheckBox)
				{
					// _Type encodes state and look: 1, 5 and 9 are normal Unchecked, Checked and
					// Indeterminate, 2, 6 and 10 their hover forms, and 4, 8 and 12 their disabled
					// forms. The two switches below map each code to a themed element or a
					// ButtonState.
					int _Type = 0;
					// The box side is the item height minus 4, for example 14 pixels on an
					// 18-pixel row.
					int TailleBox = item.Height - 4;

					System.Windows.Forms.CheckState trCS = System.Windows.Forms.CheckState.Unchecked;
					if (d.Tag is System.Windows.Forms.CheckState)
						trCS = (System.Windows.Forms.CheckState)d.Tag;

					switch (trCS)
					{
						case System.Windows.Forms.CheckState.Checked:
							_Type = 5;
							break;
						case System.Windows.Forms.CheckState.Unchecked:
							_Type = 1;
							break;
						case System.Windows.Forms.CheckState.Indeterminate:
							_Type = 9;
							break;
					}

					if (!Enabled)
					{
						switch (trCS)
						{
							case System.Windows.Forms.CheckState.Checked:
								_Type = 8;
								break;
							case System.Windows.Forms.CheckState.Unchecked:
								_Type = 4;
								break;
							case System.Windows.Forms.CheckState.Indeterminate:
								_Type = 12;
								break;
						}
					}
					else if (_BMouseEnter && ligne == _PreSelect && b == _PreColSelect)
					{
						switch (trCS)
						{
							case System.Windows.Forms.CheckState.Checked:
								_Type = 6;
								break;
							case System.Windows.Forms.CheckState.Unchecked:
								_Type = 2;
								break;
							case System.Windows.Forms.CheckState.Indeterminate:
								_Type = 10;
								break;
						}
					}

					// Starts from the cell inset by 2 pixels per side, then trims it to a
					// TailleBox strip along the edges named by _CheckAlign. Centred alignments
					// keep the full inset width or height, so MiddleCenter keeps the whole inset
					// area.
					utilitaires.RECT _RectCheck = new utilitaires.RECT(new System.Drawing.Rectangle(RectangleCase.X + 2, RectangleCase.Y + 2, RectangleCase.Width - 4, RectangleCase.Height - 4));

					switch (column._CheckAlign)
					{
						case System.Drawing.ContentAlignment.BottomCenter:
							_RectCheck.Top = _RectCheck.Bottom - TailleBox;
							break;
						case System.Drawing.ContentAlignment.BottomLeft:
							_RectCheck.Top = _RectCheck.Bottom - TailleBox;
							_RectCheck.Right = _RectCheck.Left + TailleBox;
							break;
						case System.Drawing.ContentAlignment.BottomRight:
							_RectCheck.Top = _RectCheck.Bottom - TailleBox;
							_RectCheck.Left = _RectCheck.Right - TailleBox;
							break;
						case System.Drawing.ContentAlignment.MiddleCenter:
							break;
						case System.Drawing.ContentAlignment.MiddleLeft:
							_RectCheck.Right = _RectCheck.Left + TailleBox;
							break;
						case System.Drawing.ContentAlignment.MiddleRight:
							_RectCheck.Left = _RectCheck.Right - TailleBox;
							break;
						case System.Drawing.ContentAlignment.TopCenter:
							_RectCheck.Bottom = _RectCheck.Top + TailleBox;
							break;
						case System.Drawing.ContentAlignment.TopLeft:
							_RectCheck.Bottom = _RectCheck.Top + TailleBox;
							_RectCheck.Right = _RectCheck.Left + TailleBox;
							break;
						case System.Drawing.ContentAlignment.TopRight:
							_RectCheck.Bottom = _RectCheck.Top + TailleBox;
							_RectCheck.Left = _RectCheck.Right - TailleBox;
							break;
					}

					if (utilitaires.ThemeRoutines.IsThemeActive() == 1)
					{
                        System.Windows.Forms.VisualStyles.VisualStyleRenderer interVisualStyleRenderer = null;
						switch (_Type)
						{
							case 8:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.CheckedDisabled);
								break;
							case 5:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.CheckedNormal);
								break;
							case 6:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.CheckedHot);
								break;
							case 7:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.CheckedPressed);
								break;
							case 2:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedHot);
								break;
							case 4:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedDisabled);
								break;
							case 1:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedNormal);
								break;
							case 3:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedPressed);
								break;
							case 10:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.MixedHot);
								break;
							case 9:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.MixedNormal);
								break;
							case 11:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.MixedPressed);
								break;
							case 12:
								interVisualStyleRenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.CheckBox.MixedDisabled);
								break;
						}

						// The themed element fills _RectCheck as computed; the classic path below
						// first shrinks it by one more pixel per side.
						interVisualStyleRenderer.DrawBackground(interGraphics, _RectCheck.ToRectangle());
					}
					else
					{
						// Without themes, the hover codes draw as plain Normal or Checked, and the
						// indeterminate codes draw as unchecked, since ButtonState has no mixed
						// value.
						System.Windows.Forms.ButtonState interButtonState = System.Windows.Forms.ButtonState.Normal;
						switch (_Type)
						{
							case 8:
                                interButtonState = ButtonState.Checked | ButtonState.Inactive;
								break;
							case 5:
                                interButtonState = ButtonState.Checked;
								break;
							case 6:
                                interButtonState = ButtonState.Checked;
								break;
							case 7:
                                interButtonState = ButtonState.Checked | ButtonState.Pushed;
								break;
							case 2:
                                interButtonState = ButtonState.Normal;
								break;
							case 4:
                                interButtonState = ButtonState.Inactive;
								break;
							case 1:
                                interButtonState = ButtonState.Normal;
								break;
							case 3:
                                interButtonState = ButtonState.Pushed;
								break;
							case 10:
                                interButtonState = ButtonState.Normal;
								break;
							case 9:
                                interButtonState = ButtonState.Normal;
								break;
							case 11:
                                interButtonState = ButtonState.Pushed;
								break;
							case 12:
                                interButtonState = ButtonState.Inactive;
								break;
						}

                        System.Drawing.Rectangle interRectangle_2 = _RectCheck.ToRectangle();
						interRectangle_2.X += 1;
						interRectangle_2.Y += 1;
						interRectangle_2.Width -= 2;
						interRectangle_2.Height -= 2;
						ControlPaint.DrawCheckBox(interGraphics, interRectangle_2, interButtonState);
					}

					// Takes back the space used by the box. Left alignments move the text start
					// right by TailleBox, right alignments only shorten the width, and centred
					// ones leave the text area over the box.
					switch (column._CheckAlign)
					{
						case System.Drawing.ContentAlignment.TopLeft:
						case System.Drawing.ContentAlignment.MiddleLeft:
						case System.Drawing.ContentAlignment.BottomLeft:
							RectangleCase.X += TailleBox;
							RectangleCase.Width -= TailleBox;
							break;
						case System.Drawing.ContentAlignment.TopRight:
						case System.Drawing.ContentAlignment.MiddleRight:
						case System.Drawing.ContentAlignment.BottomRight:
							RectangleCase.Width -= TailleBox;
							break;
					}
				}
			}

			// _Font is assigned in every branch below and may be swapped for a bold copy just
			// before the text is drawn.
			System.Drawing.Font _Font;

			if (_StyleCase.Count > 0 && d.Apparence < _StyleCase.Count)
			{
				BStyle Apparence = _StyleCase[d.Apparence];
                System.Drawing.Bitmap ImgBitmap = null;
                bool _ImgCopie = false;
                // An icon pack name with no cached image is loaded at the style's icon size.
                // Outside design mode, the bitmap is stored back into the style so later cells
                // reuse it. A failed load substitutes the pack's Warning image in the same way.
                if(!string.IsNullOrEmpty(Apparence._IconPackImg) && Apparence._Image == null)
                {
                    try
                    {
                        ImgBitmap = (Bitmap)LoadPack.Images(Apparence._IconPackImg, Apparence._IconSize);
                        if (!Params.DesignMode)
                            Apparence._Image = ImgBitmap;
                    }
                    catch
                    {
                        ImgBitmap = (Bitmap)LoadPack.Images("Warning", Apparence._IconSize);
                        if (!Params.DesignMode)
                            Apparence._Image = ImgBitmap;
                    }
                }

				// When an image list is set and the style index is non-negative, the list wins
				// over the style's own image. The list bitmap is flagged with _ImgCopie so it is
				// disposed after drawing, while the style's cached bitmap is kept. An out-of-range
				// index leaves ImgBitmap as set above.
				if (_SmallImageList != null && Apparence._ImageIndex >= 0)
				{
					if (Apparence._ImageIndex < _SmallImageList.Images.Count)
					{
						ImgBitmap = (Bitmap) _SmallImageList.Images[Apparence._ImageIndex];
						_ImgCopie = true;
					}
				}
				else if (Apparence._Image != null)
				{
					ImgBitmap = (Bitmap) Apparence._Image;
				}	

				if (ImgBitmap != null)
				{
					// interRectangle_2 is the destination square in the cell and interRectangle_3
					// the source square in the bitmap. Both have side Height - 4, so a 20-pixel
					// cell draws 16 by 16.
					System.Drawing.Rectangle interRectangle_2 = System.Drawing.Rectangle.Empty;
					System.Drawing.Rectangle interRectangle_3 = System.Drawing.Rectangle.Empty;
					ImageAttributes _IA = new ImageAttributes();
					System.Drawing.Point[] interPoint = new System.Drawing.Point[3];
					// Each alignment places the destination square and picks which part of the
					// bitmap to show. Left, right and top/bottom-centred alignments also record an
					// inset of min(Height - 4, bitmap width) for the text area; MiddleCenter
					// records none, so the text overlaps the image.
					switch (_StyleCase[d.Apparence]._ImageAlign)
					{
						case System.Drawing.ContentAlignment.BottomCenter:							
							int _TailleImage = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
							_DecalageHautseulement = _TailleImage;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle((ImgBitmap.Width - (RectangleCase.Height - 4)) / 2, ImgBitmap.Height - (RectangleCase.Height - 4), RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.MiddleCenter:
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle((ImgBitmap.Width - (RectangleCase.Height - 4)) / 2, (ImgBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.TopCenter:							
							int _TailleImagehaut = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
							
							_DecalageHaut = _TailleImagehaut;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2 + (RectangleCase.Width - RectangleCase.Height) / 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle((ImgBitmap.Width - (RectangleCase.Height - 4)) / 2, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.BottomLeft:
							int _TailleImagegauche = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
					

							_Decalagexseulement = _TailleImagegauche ;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2 , RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0, ImgBitmap.Height - (RectangleCase.Height - 4) , RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.MiddleLeft:
							int _TailleImagegauche2 = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
					

							_Decalagexseulement = _TailleImagegauche2 ;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0, (ImgBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.TopLeft:	
							int _TailleImagegauche3 = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
							_Decalagexseulement = _TailleImagegauche3;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + 2, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.BottomRight:
							int _TailleImageDroite = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
				

							_Decalagevertical = _TailleImageDroite ;

							// Right alignments put the square against the right edge less the
							// inset. A 100-wide cell at X 10 with a 16-pixel inset places it at 10
							// + 100 - 2 - 16 = 92.
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - _Decalagevertical, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0,  ImgBitmap.Height - (RectangleCase.Height - 4), RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.MiddleRight:
							int _TailleImageDroite2 = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
				

							_Decalagevertical = _TailleImageDroite2 ;

							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - _Decalagevertical, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0, (ImgBitmap.Height - (RectangleCase.Height - 4)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
						case System.Drawing.ContentAlignment.TopRight:
							int _TailleImageDroite3 = Math.Min(RectangleCase.Height - 4, ImgBitmap.Width);
				

							_Decalagevertical = _TailleImageDroite3 ;
							interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.Left + RectangleCase.Width - 2 - _Decalagevertical, RectangleCase.Top + 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
							interRectangle_3 = new System.Drawing.Rectangle(0, 0, RectangleCase.Height - 4, RectangleCase.Height - 4);
							break;
					}
					// When the bitmap is at least Height - 2 wide, the source square is re-centred
					// in both directions whatever the alignment. A 32-pixel bitmap in a 20-pixel
					// cell gives source X (32 - 16) / 2 = 8 and Y (32 - 18) / 2 = 7.
					if ((ImgBitmap.Width - (RectangleCase.Height - 2)) >= 0)
					{
						interRectangle_3 = new System.Drawing.Rectangle((ImgBitmap.Width - (RectangleCase.Height - 4)) / 2, (ImgBitmap.Height - (RectangleCase.Height - 2)) / 2, RectangleCase.Height - 4, RectangleCase.Height - 4);
					}
					// DrawImage with three points takes the upper-left, upper-right and lower-left
					// corners of the destination; these three corners describe the unrotated
					// destination square.
					interPoint[0].X = interRectangle_2.X;
					interPoint[0].Y = interRectangle_2.Y;
					interPoint[1].X = interRectangle_2.X + interRectangle_2.Width;
					interPoint[1].Y = interRectangle_2.Y;
					interPoint[2].X = interRectangle_2.X;
					interPoint[2].Y = interRectangle_2.Y + interRectangle_2.Height;


					// Disabled controls draw the image through the greyed attributes prepared by
					// CalculDisable.
					if (!Enabled)
					{
						Drawsplus.CalculDisable(ref _IA,SystemColors.GrayText);
					}

					// On the selected row, the _MatrixItems colour matrix recolours the image. The
					// CompositingMode set here stays on interGraphics for later drawing.
					if (ligne == _Selected && _ActiveSelection)
					{
                        ColorMatrix interColorMatrix_3 = new ColorMatrix(_MatrixItems);
						_IA.SetColorMatrix(interColorMatrix_3, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
						interGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
					}

					interGraphics.DrawImage(ImgBitmap, interPoint, interRectangle_3, System.Drawing.GraphicsUnit.Pixel, _IA);	
					_IA.Dispose();
					if (_ImgCopie)
						ImgBitmap.Dispose();
				}

				// A style with its own writing supplies the font and the wrapping rule; otherwise
				// the column supplies both. NoWrap is added unless line returns are allowed, and
				// the assignment replaces any flags format held before.
				if (!_StyleCase[d.Apparence]._EcritureStyleDefaut)
				{
					if (!_StyleCase[d.Apparence]._ReturnLigne)
						format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox | System.Drawing.StringFormatFlags.NoWrap;
					else
						format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;

					_Font = _StyleCase[d.Apparence]._Font;
				}
				else
				{
					if (!_Columns[c]._ReturnLigneCol)
						format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox | System.Drawing.StringFormatFlags.NoWrap;
					else
						format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;
					_Font = column._ColFont;
				}

				// The border is drawn _DistanceDuCadre pixels inside the cell, one line for each
				// AnchorStyles side set in _Bordure. Distance 1 on a 100x20 cell gives a 97x17
				// frame at X+1, Y+1. With vertical grid lines, the first column's frame is 2
				// pixels narrower; other columns are 1 narrower and moved 1 left.
				if (_StyleCase[d.Apparence]._Bordure != System.Windows.Forms.AnchorStyles.None)
				{
					int _Distance = _StyleCase[d.Apparence]._DistanceDuCadre;
                    System.Drawing.Rectangle interRectangle_2 = new System.Drawing.Rectangle(RectangleCase.X + _Distance, RectangleCase.Y + _Distance, RectangleCase.Width - _Distance * 2 - 1, RectangleCase.Height - _Distance * 2 - 1);

					if (_GrillVertical)
					{
						if (_Columns[c]._Index == 0)
						{
							interRectangle_2.Width -= 2;
						}
						else
						{
							interRectangle_2.Width -= 1;
							interRectangle_2.X -= 1;
						}
					}

					if ((_StyleCase[d.Apparence]._Bordure & System.Windows.Forms.AnchorStyles.Top) != 0)
					{
						interGraphics.DrawLine(_StyleCase[d.Apparence]._Pen, interRectangle_2.Left, interRectangle_2.Top, interRectangle_2.Right, interRectangle_2.Top);
					}
					if ((_StyleCase[d.Apparence]._Bordure & System.Windows.Forms.AnchorStyles.Bottom) != 0)
					{
						interGraphics.DrawLine(_StyleCase[d.Apparence]._Pen, interRectangle_2.Left, interRectangle_2.Bottom, interRectangle_2.Right, interRectangle_2.Bottom);
					}
					if ((_StyleCase[d.Apparence]._Bordure & System.Windows.Forms.AnchorStyles.Left) != 0)
					{
						interGraphics.DrawLine(_StyleCase[d.Apparence]._Pen, interRectangle_2.Left, interRectangle_2.Top, interRectangle_2.Left, interRectangle_2.Bottom);
					}
					if ((_StyleCase[d.Apparence]._Bordure & System.Windows.Forms.AnchorStyles.Right) != 0)
					{
						interGraphics.DrawLine(_StyleCase[d.Apparence]._Pen, interRectangle_2.Right, interRectangle_2.Top, interRectangle_2.Right, interRectangle_2.Bottom);
					}
				}
			}
			else
			{
				// Without a usable style entry, the column alone decides the wrapping rule and the
				// font.
				if (!_Columns[c]._ReturnLigneCol)
					format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox | System.Drawing.StringFormatFlags.NoWrap;
				else
					format.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;

                _Font = column._ColFont;
			}

            // The text area removes _TailleEspace on every side, 2 more pixels on each horizontal
            // side, and the image insets. A 100x20 cell with _TailleEspace 1 and a 16-pixel left
            // image starts at X + 19, with width 100 - 2 - 4 - 16 = 78 and height 18.
            System.Drawing.Rectangle RectangleTextAreaAlign = new System.Drawing.Rectangle(RectangleCase.Left + _TailleEspace + 2 + _Decalagexseulement, RectangleCase.Top + _TailleEspace + _DecalageHaut, RectangleCase.Width - _TailleEspace * 2 - 4 - _Decalagexseulement - _Decalagevertical, RectangleCase.Height - _TailleEspace * 2 - _DecalageHaut - _DecalageHautseulement);
			string interString = d.formatText(_Columns[c]);

			// For the hovered cell, or the totals cell in the hovered column, the text is measured
			// inside the text area. If not every character fits, the full text becomes the tooltip
			// of tPanel for totals or bPanel for rows; otherwise that panel's tooltip is set to
			// empty.
			if ((ligne == _PreSelect || ligne == -3) && b == _PreColSelect && interString != null)
			{
				int charactersFitted;
                int linesFilled;
                System.Drawing.SizeF interSizeF = interGraphics.MeasureString(interString, _Font, new System.Drawing.SizeF(RectangleTextAreaAlign.Width, RectangleTextAreaAlign.Height), format, out charactersFitted, out linesFilled);

				System.Windows.Forms.Control _Control;
				string _STooltip = "";
				if (charactersFitted < interString.Length)
				{
					if (ligne == -3)
					{
						_STooltip = interString;
						_Control = tPanel;
					}
					else
					{
						_STooltip = interString;
						_Control = bPanel;
					}
				}
				else
				{
					if (ligne == -3)
						_Control = tPanel;
					else
						_Control = bPanel;
				}

                // SetToolTip is called only when the text changes, because this check runs on
                // every repaint of the cell.
                if (_BToolTip.GetToolTip(_Control) != _STooltip)
                {
                     _BToolTip.SetToolTip(_Control, _STooltip);
                }
			}

            // While editing is enabled and the control, not the search panel, has focus, the
            // selected cell gets the edit control for the column's _TypeSaisie instead of drawn
            // text. Layout is suspended while the control's font, colour and bounds are set.
            if (_SaisieBox && ContainsFocus && !vPanelRecherche.ContainsFocus && !_DesactiveHeader && CaseEditActivate && ligne == _Selected && c == _ColSelect)
            {
                _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SuspendLayout();
                try
                {
                    // _RelatifX and _RelatifW are kept in fields and shrink the editor past the
                    // image insets plus 4 pixels per side. With a 16-pixel left image, the editor
                    // starts 20 pixels in and is 24 pixels narrower.
                    _RelatifX = _Decalagexseulement + 4;
                    _RelatifW = -_Decalagexseulement - _Decalagevertical - 8;
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Font = _Font;
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].BackColor = _Selb.Color;
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Bounds =
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].DefBounds(new System.Drawing.Rectangle(RectangleCase.Left + _RelatifX, RectangleCase.Top + _DecalageHaut, RectangleCase.Width + _RelatifW, RectangleCase.Height - _DecalageHaut - _DecalageHautseulement));
                    // _ForceLoadEdit marks a fresh edit. The editor receives the row, the column
                    // and the cell's raw donnee, then its content is selected, the flag is
                    // cleared, SelectEdit runs and EditSouris is raised with SensValidation.Aucun.
                    if (_ForceLoadEdit)
                    {
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Ligne = _Selected;
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Colonne = _ColSelect;
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Donnee = _Items[_Selected].data[_Columns[_ColSelect].Index].donnee;
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SelectAll();
                        _ForceLoadEdit = false;
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SelectEdit(_Columns[_ColSelect], _Selected);

                        if (EditSouris != null)
                            EditSouris(this, new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, _ColSelect, _Selected, _ControlSaisies[_Columns[_ColSelect]._TypeSaisie], _Columns[_ColSelect]));
                    }

                    // If this editor is hidden, all editors are hidden first, _LectureSaisie runs,
                    // and this one is shown and focused. A visible editor only regains focus if it
                    // has lost it.
                    if (!_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Visible)
                    {
                        _ControlSaisies.SetVisibleFalse();
                        _LectureSaisie();
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Visible = true;                        
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                    }
                    else if (!_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focused)
                    {                        
                        _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                    }
                        
                    // Update makes the editor repaint at once, inside the current paint pass.
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Update();
                }
                finally
                {
                    // ResumeLayout sits in finally, so an exception while loading the editor does
                    // not leave its layout suspended.
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].ResumeLayout();
                }
            }
            else
            {
                // Even when the editor is not placed, the selected cell keeps its editor's back
                // colour in step with the cell background.
                if (_SaisieBox && ligne == _Selected && c == _ColSelect)
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].BackColor = _Selb.Color;

                System.Drawing.Font _FontBase = _Font;
                // Cells of the first search column are drawn bold when bold search is on and there
                // is more than one column. The bold font is a new object, detected by comparing it
                // with _FontBase, and is disposed after drawing.
                if (ColonnesRecherche.Count > 0)
                {
                    if (ColonnesRecherche[0].ColonneRecherche == _Columns[c] && _ActiveBoldRecherche && _Columns.Count > 1)
                    {
                        _Font = new Font(_Font, _Font.Style | FontStyle.Bold);
                    }
                }

                // _VideSiDouble blanks a value equal to the one in the row above, but only below
                // the first visible row. Once a differing value sets _ForceNondouble, no further
                // blanking happens while it stays true. Drawn top-down with the flag clear, A, A,
                // B, B shows A, blank, B, B.
                if (_Columns[c]._VideSiDouble)
                {
                    string interStringprec = "";
                    if (ligne - 1 >= 0 && ligne > _PremierVisible)
                        interStringprec = Items[ligne - 1].data[b].formatText(_Columns[c]);
                    if (!_ForceNondouble && interStringprec == interString)
                    {
                        interString = "";
                    }
                    else
                    {
                        _ForceNondouble = true;
                    }
                }

                interGraphics.DrawString(interString, _Font, _Bush, RectangleTextAreaAlign, format);
                if (_Font != _FontBase)
                    _Font.Dispose();

            }
        }
	}

	#endregion //BListview
}
