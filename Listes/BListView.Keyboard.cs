/*
 * Handles keyboard input for the BListView grid, stores and restores its column layout, and
 * formats cell values. ProcessCmdKey sees each key before child controls do. Letters and keypad
 * digits become synthesized KeyPress events for incremental search. Arrow, page and Tab keys move
 * the selection, scroll horizontally, or move the active cell editor. A move out of an edited cell
 * first goes through ValidetedEdit, and each candidate cell goes through CanIEditLine, which raise
 * the edit events and share the _ValidationEncours and CaseEditActivate flags. Column order, width
 * and icon are saved as a semicolon string through _UserConfort, and static helpers format values
 * and currency.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ObnoTor.VirtualForms;
using TemplateObjet;
using LoadResources;
using Parametre;

namespace Listes
{
    #region BListView
    /// <summary>
    /// Résumé description for BListView.
    /// </summary>
    public partial class BListView : System.Windows.Forms.Control, TemplateObjet.IUpdateIU
    {
        /// <summary>
        /// Gestion des outils de navigation : Haut Bas Gauche Droite
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // _TabPress is cleared on every key and is set again only by the Tab branch below.
            // ValidetedEdit also clears it in its finally block.
            _TabPress = false ;
            #region Vérification que ControlSaisie active ou Grille active
            // When focus is somewhere inside bPanel but not on the active cell editor, or anywhere
            // in the search panel, the key goes straight to base processing. The focused child
            // then keeps its normal key behaviour.
            if (bPanel.ContainsFocus)
            {
                // GetControlSaisie can return null when no editor is active, and bCs then stays
                // false.
                ControlSaisie cs = GetControlSaisie();
                bool bCs = false ;
                if (cs != null)
                    bCs = cs.Focused ;
                if (!bCs)
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            else if(vPanelRecherche.ContainsFocus)
                return base.ProcessCmdKey(ref msg, keyData);
            #endregion
            // Accepts unmodified letters A-Z and keypad digits. Modifier flags are added to the
            // Keys value, so Shift+A falls outside these ranges. Space is accepted when
            // multi-select is off, or when multi-select is on and a search string is already
            // started. Otherwise Space reaches the check-toggling cases below. None of these count
            // while a cell is being edited in SaisieBox mode.
            if ((keyData >= Keys.A && keyData <= Keys.Z || keyData >= Keys.NumPad0 && keyData <= Keys.NumPad9 
                || keyData == Keys.Space && (ChampRecherche.Length > 0 && _MultiSelect || !_MultiSelect)) && (!_SaisieBox || _SaisieBox && !CaseEditActivate))
            {
                // Keypad codes are mapped to D0-D9 because those Keys values equal the character
                // codes of '0'-'9', as A-Z equal 'A'-'Z'. The cast to Char below then gives the
                // right character: NumPad5 (105) becomes D5 (53), which is '5'.
                switch (keyData)
                {
                    case Keys.NumPad0: 
                        keyData = Keys.D0 ; 
                        break ;
                    case Keys.NumPad1: 
                        keyData = Keys.D1 ; 
                        break ;
                    case Keys.NumPad2: 
                        keyData = Keys.D2 ; 
                        break ;
                    case Keys.NumPad3: 
                        keyData = Keys.D3 ; 
                        break ;
                    case Keys.NumPad4: 
                        keyData = Keys.D4 ; 
                        break ;
                    case Keys.NumPad5: 
                        keyData = Keys.D5 ; 
                        break ;
                    case Keys.NumPad6: 
                        keyData = Keys.D6 ; 
                        break ;
                    case Keys.NumPad7: 
                        keyData = Keys.D7 ; 
                        break ;
                    case Keys.NumPad8: 
                        keyData = Keys.D8 ; 
                        break ;
                    case Keys.NumPad9: 
                        keyData = Keys.D9 ; 
                        break ;
                }
                // A synthesized KeyPress carries the character to the grid's own key-press
                // handling. Returning true consumes the key, so no child or base processing sees
                // it.
                this.OnKeyPress(new System.Windows.Forms.KeyPressEventArgs((Char)keyData)) ;
                return true;
            }
            switch (keyData)
            {
                #region Outils de navigation
                // Tab acts only when the cell editor has focus. Otherwise the break leads to base
                // processing and ordinary focus tabbing.
                case Keys.Tab:
                    {
                        // Validation is already running, because an edit event handler re-entered
                        // here. The key is swallowed so no second move starts.
                        if (_ValidationEncours)
                            return true ;
                        // The row step is the vertical scrollbar's SmallChange, forced to at least
                        // 1. A SmallChange of 0 would otherwise leave the scan on the same row.
                        int i = bvScrollBar.SmallChange ;
                        if (i == 0)
							i = 1 ;
                        _TabPress = true ;

                        #region ControlSaisie qui possede le focus
                        bool bCs = false ;
                        ControlSaisie cs = GetControlSaisie();
                        if (cs != null)
                            bCs = cs.Focused ;
                        #endregion

                        if (bCs)
                        {
                            // Focus returns to the grid before validation. The current column is
                            // kept because ValidetedEdit can run handlers that change ColSelect.
                            // When ValidetedEdit returns true, the edit was refused or validation
                            // is busy, and the key is consumed with the editor left in place.
                            Focus();
                            int oldX = _ColSelect ;
                        
                            // Validation de la saisie doit recuperer
                            if (ValidetedEdit(EventArgsEdit.SensValidation.Suivant))
                                return true ;
                        
                            bool bAff = false ;
                            // Looks for the first column to the right of the current one, on the
                            // same row, that GetColonneEdit reports editable. That column becomes
                            // ColSelect, and _LectureSaisie loads its value into the editor.
                            for (int j = oldX + 1; j < _Columns.Count ; j++)
                            {
                                if (_Columns[j].GetColonneEdit(_Selected))
                                {
                                    ColSelect = j ;
                                    bAff = true ;
                                    _LectureSaisie();
                                    break ;
                                }
                            }
                            // No editable column is left on this row, so the scan continues on the
                            // following rows, starting i rows below.
                            if (!bAff)
                            {
                                if ( _Items.Count > 0)
                                {
                                    if (_Selected + i < _Items.Count)
                                    {
                                        // CaseEditActivate is switched off during the scan and
                                        // switched back on after the loop, whether or not a row
                                        // was found.
                                        CaseEditActivate = false ;
                                
                                        for (int j = _Selected + i; j < _Items.Count; j++)
                                        {
                                            // jCol stays 0 when no column of row j is editable.
                                            // CanIEditLine then decides whether column 0 may be
                                            // used.
                                            int jCol = 0 ;
                                            for (int k = 0 ; k < _Columns.Count ; k++)
                                            {
                                                if (_Columns[k].GetColonneEdit(j))
                                                {
                                                    jCol = k ;
                                                    break ;
                                                }
                                            }

                                            // CanIEditLine raises the editable events for this
                                            // cell, and the first row that accepts becomes the
                                            // target.
                                            if (CanIEditLine(jCol, j))
                                            {
                                                // All editors are hidden and edit mode is turned
                                                // back on before Selected changes. Selected is set
                                                // before ColSelect because the column setter works
                                                // on the newly selected row.
                                                _ControlSaisies.SetVisibleFalse();
                                                Focus();
                                                CaseEditActivate = true ;
                                                // Il faut modifier la selection avant la col select pour eviter un bug
                                                // de ValidatedEdit
                                                Selected = j ;
                                        
                                                ColSelect = jCol ;
                                                _LectureSaisie();
                                                break ;
                                            }
                                        }
                                        CaseEditActivate = true ;
                                    }
                                }
                                // The incremental search string is reset whenever the editor
                                // leaves the row, even if no following row could be edited.
                                ChampRecherche = "";
                            }
                            // Refresh repaints at once so the moved editor shows before the key is
                            // consumed.
                            Refresh();
                            return true;
                        }
                        break;
                    }

                // Mirror of Tab. It first looks for an editable column to the left on the same
                // row, then scans earlier rows for the last editable column on each one.
                case Keys.Shift| Keys.Tab:
                {
                    if (_ValidationEncours)
                        return true ;
                    // The step is the same as for Tab: SmallChange, with at least 1.
                    int i = bvScrollBar.SmallChange ;
                    if (i == 0)
						i = 1 ;

                    #region ControlSaisie qui possede le focus
                    bool bCs = false ;
                    ControlSaisie cs = GetControlSaisie();
                    if (cs != null)
                        bCs = cs.Focused ;
                    #endregion

                    if (bCs)
                    {
                        Focus();
                        // Validation runs in the Retour direction so handlers can tell a backward
                        // move from a forward one.
                        int oldX = _ColSelect ;
                        
                        // Validation de la saisie doit recuperer
                        if (ValidetedEdit(EventArgsEdit.SensValidation.Retour))
                            return true ;
                        
                        bool bAff = false ;
                        // With oldX 3, columns 2, 1 and 0 are tried in that order, and the first
                        // editable one wins.
                        for (int j = oldX - 1; j >= 0 ; j--)
                        {
                            if (_Columns[j].GetColonneEdit(_Selected))
                            {
                                ColSelect = j ;
                                bAff = true ;
                                _LectureSaisie();
                                break ;
                            }
                        }
                        if (!bAff)
                        {
                            if ( _Items.Count > 0)
                            {
                                // Only rows at or above _Selected - i are scanned. On the top row
                                // the editor stays where it is.
                                if (_Selected - i >= 0)
                                {
                                    CaseEditActivate = false ;
                                
                                    for (int j = _Selected - i; j >= 0 ; j--)
                                    {

                                        // jCol falls back to 0 when no column of row j reports
                                        // editable. The loop below searches from the last column
                                        // downwards.
                                        int jCol = 0 ;
                                        // C'est soit ColSelect soit la derniere col modifiable
                                        for (int k = _Columns.Count - 1 ; k >= 0 ; k--)
                                        {
                                            if (_Columns[k].GetColonneEdit(j))
                                            {
                                                jCol = k ;
                                                break ;
                                            }
                                        }

                                        // The first earlier row whose chosen column passes
                                        // CanIEditLine gets the editor, and the scan stops there.
                                        if (CanIEditLine(jCol, j))
                                        {
                                            _ControlSaisies.SetVisibleFalse();
                                            Focus();
                                            CaseEditActivate = true ;
                                            // Il faut modifier la selection avant la col select sinon res pas bon
                                            Selected = j;
                                            ColSelect = jCol ;
                                        
                                            _LectureSaisie();
                                            break ;
                                        }
                                    }
                                    CaseEditActivate = true ;
                                }
                            }
                            // The search text is cleared when the editor leaves the row, as in the
                            // Tab case.
                            ChampRecherche = "";
                        }
                        Refresh();
                        return true;
                    }
                    break;
                }
                // Plain and Shift variants both go to Down. The method handles both editor moves
                // and plain selection moves, and the key is always consumed.
                case Keys.Down:
                case Keys.Shift | Keys.Down:
                    Down();
                    return true;

                // Up mirrors Down, and the Shift variant likewise gets no range extension here.
                case Keys.Up:
                case Keys.Shift | Keys.Up:
                    Up();
                    return true;

                // Without a focused editor, Right scrolls the grid horizontally. With a focused
                // editor it jumps into the Tab case and moves to the next editable cell.
                case Keys.Right:
                case Keys.Shift | Keys.Right:
                {
                    bool bCs = false ;
                    ControlSaisie cs = GetControlSaisie();
                    if (cs != null)
                        bCs = cs.Focused ;
                    if (!bCs)
                    {
                        if (bhScrollBar.Visible)
                        {
                            // The scroll grows by SmallChange while it stays under Maximum - 15,
                            // and otherwise is set to Maximum - 19, or 0 if that would be
                            // negative. With Maximum 200 and SmallChange 10: Value 100 becomes
                            // 110, and Value 180 becomes 181.
                            if (bhScrollBar.Value + bhScrollBar.SmallChange < bhScrollBar.Maximum - 15)
                            {
                                bhScrollBar.Value = bhScrollBar.Value + bhScrollBar.SmallChange;
                            }
                            else
                            {
                                if (bhScrollBar.Maximum - 19 >= 0)
                                    bhScrollBar.Value = bhScrollBar.Maximum - 19;
                                else
                                    bhScrollBar.Value = 0;
                            }
                            // Layout is suspended while headers are moved by the negative scroll
                            // offset. Invalidate and Update then force an immediate repaint of the
                            // shifted columns.
                            SuspendLayout();
                            bPanel.SuspendLayout();
                            _CalculPosHeader(-bhScrollBar.Value);
                            bPanel.ResumeLayout();
                            ResumeLayout();
                            Invalidate();
                            Update();
                            return true;
                        }
                    }
                    else
                        goto case Keys.Tab ;
                    // Reached when the horizontal scrollbar is hidden. The key then goes on to
                    // base processing.
                    break;
                }
                // Mirror of Right. It scrolls left without a focused editor, and with one it jumps
                // into the Shift+Tab case.
                case Keys.Left:
                case Keys.Shift | Keys.Left:
                {
                    #region ControlSaisie qui possede le focus
                    bool bCs = false ;
                    ControlSaisie cs = GetControlSaisie();
                    if (cs != null)
                        bCs = cs.Focused ;
                    #endregion


                    if (!bCs)
                    {
                        if (bhScrollBar.Visible)
                        {
                            // The scroll is clamped at 0: Value 5 with SmallChange 10 becomes 0,
                            // not -5.
                            if (bhScrollBar.Value - bhScrollBar.SmallChange > 0)
                            {
                                bhScrollBar.Value = bhScrollBar.Value - bhScrollBar.SmallChange;
                            }
                            else
                                bhScrollBar.Value = 0;
                            SuspendLayout();
                            bPanel.SuspendLayout();
                            _CalculPosHeader(-bhScrollBar.Value);
                            bPanel.ResumeLayout();
                            ResumeLayout();
                            Invalidate();
                            Update();

                            return true;
                        }
                    }
                    else
                        goto case Keys.Shift | Keys.Tab ;
                    break;
                }
                // PageUp moves by the scrollbar's LargeChange (at least 1) and clamps at row 0.
                // Example: selection 3 with LargeChange 10 goes to 0, and a selection already at 0
                // does not change. While a SaisieBox cell is being edited, nothing moves, but the
                // key is still consumed.
                case Keys.PageUp:
                    if (_SaisieBox && !CaseEditActivate || !_SaisieBox)
                    {
                        int i = bvScrollBar.LargeChange ;
                        if (i == 0)
							i = 1 ; 
                        if (_Items.Count > 0)
                        {
                            if (_Selected - i >= 0)
                            {
                                Selected -= i ;
                            }
                            else if (_Selected > 0)
                            {
                                Selected = 0 ;
                            }
                        }
                        ChampRecherche = "";
                    }
                    return true ;
                // PageDown is the mirror of PageUp and clamps at the last row. With 50 items,
                // selection 45 and LargeChange 10, the selection goes to 49.
                case Keys.PageDown:
                    if (_SaisieBox && !CaseEditActivate || !_SaisieBox)
                    {
                        int i = bvScrollBar.LargeChange ;
                        if (i == 0)
							i = 1 ; 
                        if (_Items.Count > 0)
                        {
                            if (_Selected + i <= _Items.Count -1)
                            {
                                Selected += i ;
                            }
                            else if (_Selected < _Items.Count - 1)
                            {
                                Selected = _Items.Count - 1 ;
                            }
                        }
                        ChampRecherche = "";
                    }
                    return true ;
                // Home jumps to the first row only outside SaisieBox cell editing, and it always
                // consumes the key.
                case Keys.Home:
                    if (_SaisieBox && !CaseEditActivate || !_SaisieBox)
                    {
                        if (_Items.Count > 0)
                        {
                            Selected = 0;
                        }
                        ChampRecherche = "";
                    }
                    return true ;
                // End jumps to the last row under the same rule as Home. An empty list changes
                // nothing except clearing the search text.
                case Keys.End:
                    if (_SaisieBox && !CaseEditActivate || !_SaisieBox)
                    {
                        if (_Items.Count > 0)
                        {
                            Selected = _Items.Count - 1;
                        }
                        ChampRecherche = "";
                    }
                    return true;
                #endregion
                #region outils de navigation specifique si le combo de recherche est present
                // Ctrl+F moves focus into the edit box of the search panel.
                case Keys.Control | Keys.F:
                    vPanelRecherche.FocusEdit();
                    return true;
                #endregion
                #region outils de navigation de la grille
                // With _ActionEnter set, Enter cancels an edit in progress. In every other case
                // Enter goes to base processing.
                case Keys.Enter:
                    if(_ActionEnter)
                    {
                        if(CaseEditActivate)
                        {
                            AnnuleSaisie();
                            return true ;
                        }
                    }
                    break ;
                // Insert opens the editor on the first cell through EditPremiereCase, and only
                // when no cell is being edited.
                case Keys.Insert:
                    if(!CaseEditActivate)
                    {
                        EditPremiereCase();
                        return true ;
                    }
                    break ;
                #endregion
                #region Selection multiple
                // Space toggles the check state of the selected item and of every other item in
                // _ListeMultiSelect. The excluded case at the top means Space arrives here only in
                // multi-select mode with an empty search string. Checks are keyed in _ListCheck by
                // data[Columns.Count].donnee, a slot past the last column, and the stored bool
                // value is not used by these cases.
                case Keys.Space:
                    if(!CaseEditActivate)
                        if (SelectValide())
                        {
                            BListViewItem lvi = SelectedItem ;
                            // _MutexMulti guards _ListCheck. All four check cases change it only
                            // under this lock.
                            lock(_MutexMulti)
                            {
                                if(_ListCheck.ContainsKey(lvi.data[ Columns.Count].donnee))
                                    _ListCheck.Remove(lvi.data[ Columns.Count].donnee);
                                else
                                    _ListCheck.Add(lvi.data[ Columns.Count].donnee, false);
                         
                                foreach(BListViewItem bi in _ListeMultiSelect)
                                {
                                    // The selected item is skipped here because it was already
                                    // toggled above. An item both selected and in the multi-select
                                    // list would otherwise flip twice and end unchanged.
                                    if(lvi != bi)
                                        if(_ListCheck.ContainsKey(bi.data[Columns.Count].donnee))
                                            _ListCheck.Remove(bi.data[Columns.Count].donnee);
                                        else
                                            _ListCheck.Add(bi.data[Columns.Count].donnee, false);
                                }
                                // In this toggle case CheckBoxAllUnchecked is raised after every
                                // toggle, even when the net change is empty.
                                if (CheckBoxAllUnchecked != null)
                                    CheckBoxAllUnchecked(this , EventArgs.Empty);
                            }
                            Invalidate();
                            return true ;
                        }
                    break ;
                // Ctrl+Space only adds checks, for the selected item and the multi-select list.
                // Modif makes the event fire only when at least one key was new.
                case Keys.Control | Keys.Space:
                    if(!CaseEditActivate)
                        if (SelectValide())
                        {
                            BListViewItem lvi = SelectedItem ;
                            lock(_MutexMulti)
                            {
                                bool Modif = false;
                                if(!_ListCheck.ContainsKey(lvi.data[ Columns.Count].donnee))
                                {
                                    _ListCheck.Add(lvi.data[Columns.Count].donnee, false);
                                    Modif = true;
                                }
                                foreach(BListViewItem bi in _ListeMultiSelect)
                                {
                                    if(lvi != bi)
                                    {
                                        if(!_ListCheck.ContainsKey(bi.data[Columns.Count].donnee))
                                        {
                                            _ListCheck.Add(bi.data[Columns.Count].donnee, false);
                                            Modif = true;
                                        }
                                    }
                                }
                                if (Modif)
                                    if (CheckBoxAllUnchecked != null)
                                        CheckBoxAllUnchecked(this , EventArgs.Empty);
                            }
                            Invalidate();
                            return true ;
                        }
                    break;
                // Shift+Space, with or without Ctrl, only removes checks. It raises the event only
                // if something was removed.
                case Keys.Shift | Keys.Space:
                case Keys.Control | Keys.Shift | Keys.Space:
                    if(!CaseEditActivate)
                        if (SelectValide())
                        {
                            BListViewItem lvi = SelectedItem ;
                            lock(_MutexMulti)
                            {
                                bool Modif = false;
                                if (_ListCheck.ContainsKey(lvi.data[ Columns.Count].donnee))
                                {
                                    _ListCheck.Remove(lvi.data[ Columns.Count].donnee);
                                    Modif = true;
                                }
                                foreach (BListViewItem bi in _ListeMultiSelect)
                                {
                                    if (lvi != bi)
                                    {
                                        if (_ListCheck.ContainsKey(bi.data[Columns.Count].donnee))
                                        {
                                            _ListCheck.Remove(bi.data[Columns.Count].donnee);
                                            Modif = true;
                                        }
                                    }
                                }
                                if (Modif)
                                    if (CheckBoxAllUnchecked != null)
                                        CheckBoxAllUnchecked(this, EventArgs.Empty);
                            }
                            Invalidate();
                            return true ;
                        }
                    break;
                // Alt+Space unchecks everything, and the event fires only when the set was not
                // already empty. SelectValide must still succeed for the case to act.
                case Keys.Alt | Keys.Space:
                    if(!CaseEditActivate)
                        if (SelectValide())
                        {
                            lock(_MutexMulti)
                            {
                                if(_ListCheck.Count > 0)
                                {
                                    _ListCheck.Clear();
                                    if (CheckBoxAllUnchecked != null)
                                        CheckBoxAllUnchecked(this , EventArgs.Empty);
                                }
                            }
                            Invalidate();
                            return true ;
                        }
                    break;
                #endregion
                #region specifique au veillectrl.
                // Alt+Left in the editor puts the caret one character before the end of the
                // current selection and collapses it. Start 4 with length 3 gives caret 6. The key
                // then still goes to base processing.
                case Keys.Alt | Keys.Left:
                {
                    bool bCs = false ;
                    ControlSaisie cs = GetControlSaisie();
                    if (cs != null)
                        bCs = cs.Focused ;
                    if (bCs)
                    {
                        if (cs.SelectionStart + cs.SelectionLength > 0)
                        {
                            cs.SelectionStart = cs.SelectionStart + cs.SelectionLength - 1;
                            cs.SelectionLength = 0;
                        }
                    }
                    break;
                }
                // Alt+Right puts the caret one past the selection end, or at the selection end
                // when that is already the end of the text. Start 4, length 3 and text length 10
                // give caret 8.
                case Keys.Alt | Keys.Right:
                {
                    bool bCs = false ;
                    ControlSaisie cs = GetControlSaisie();
                    if (cs != null)
                        bCs = cs.Focused ;
                    if (bCs)
                    {
                        if (cs.SelectionStart + cs.SelectionLength < cs.TextLength)
                        {
                            cs.SelectionStart = cs.SelectionStart + cs.SelectionLength + 1;
                            cs.SelectionLength = 0;
                        }
                        else
                        {
                            cs.SelectionStart = cs.SelectionStart + cs.SelectionLength;
                            cs.SelectionLength = 0;
                        }
                    }
                    break;
                }
#endregion
                default:
                    break;
            }
            // Keys not consumed above, including Tab without a focused editor, get standard
            // WinForms processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Traitement de validation du mouvement vers le haut
        /// </summary>
        public void Up()
        {
            // Re-entry during validation is ignored, as for Tab.
            if (_ValidationEncours)
                return ;
            // The row step is SmallChange, with at least 1.
            int i = bvScrollBar.SmallChange;
            if (i == 0)
                i = 1;

            #region ControlSaisie qui possede le focus
            bool bCs = false;
            ControlSaisie cs = GetControlSaisie();
            if (cs != null)
                bCs = cs.Focused;
            #endregion

            // With a focused editor, the current edit must first pass ValidetedEdit in the Retour
            // direction. Only when it returns false does the editor look for a row above.
            if (bCs)
            {
                if (!ValidetedEdit(EventArgsEdit.SensValidation.Retour))
                {
                    if (_Items.Count > 0)
                    {
                        if (_Selected - i >= 0)
                        {
                            CaseEditActivate = false;
                            // Scans upward from _Selected - i and keeps the current column. The
                            // first row where CanIEditLine accepts that column receives the
                            // editor.
                            for (int j = _Selected - i; j >= 0; j--)
                            {
                                if (CanIEditLine(_ColSelect, j))
                                {
                                    _ControlSaisies.SetVisibleFalse();
                                    Focus();
                                    CaseEditActivate = true;
                                    Selected = j;
                                    // ColSelect is assigned again after Selected changes, so the
                                    // column setter reapplies the editor on the new row.
                                    ColSelect = _ColSelect;
                                    _LectureSaisie();
                                    break;
                                }
                            }
                            // Edit mode is turned back on even when no earlier row accepted the
                            // column, leaving the editor on the original row.
                            CaseEditActivate = true;
                        }
                        ChampRecherche = "";

                        Refresh();							
                    }
                }
            }
            else
            {
                // Without an editor this is a plain selection move by i rows, clamped at row 0.
                // From row 2 with step 5, the selection goes to 0.
                if (_Items.Count > 0)
                {
                    if (_Selected - i >= 0)
                    {
                        Selected -= i;
                    }
                    else if (_Selected > 0)
                    {
                        Selected = 0;
                    }
                }
                ChampRecherche = "";
            }
        }
        /// <summary>
        /// Traitement de la validation du mouvement vers le bas
        /// </summary>
        public void Down()
        {
            // Mirror of Up: a guard against re-entry, then a step of SmallChange with at least 1.
            if (_ValidationEncours)
                return ;
            int i = bvScrollBar.SmallChange ;
            if (i == 0)
				i = 1 ;

            #region ControlSaisie qui possede le focus
            bool bCs = false ;
            ControlSaisie cs = GetControlSaisie();
            if (cs != null)
                bCs = cs.Focused ;
            #endregion

            if (bCs)
            {
                // The move goes ahead only when validation in the Suivant direction returns false,
                // meaning the edit was accepted.
                if (!ValidetedEdit(EventArgsEdit.SensValidation.Suivant))
                {
                    if (_Items.Count > 0)
                    {
                        if (_Selected + i >= 0)
                        {
                            if (_Selected + i < _Items.Count)
                            {
                                CaseEditActivate = false;
                                // Scans downward from _Selected + i for the first row where the
                                // current column can be edited.
                                for (int j = _Selected + i; j < _Items.Count; j++)
                                {
                                    if (CanIEditLine(_ColSelect, j))
                                    {
                                        _ControlSaisies.SetVisibleFalse();
                                        Focus();
                                        CaseEditActivate = true;
                                        Selected = j;
                                        ColSelect = _ColSelect;
                                        _LectureSaisie();
                                        break;
                                    }
                                }
                                // As in Up, edit mode is turned back on whether or not a row was
                                // found.
                                CaseEditActivate = true;
                            }
                        }
                        ChampRecherche = "";

                        Refresh();	
                    }
                }
            }
            else
            {
                // Plain move down by i rows, clamped at the last index. With 10 items, selection 8
                // and step 5, the selection goes to 9.
                if (_Items.Count > 0)
                {
                    if (_Selected + i <= _Items.Count - 1)
                    {
                        Selected += i;
                    }
                    else if (Selected < _Items.Count - 1)
                    {
                        Selected = _Items.Count - 1;
                    }
                }
                ChampRecherche = "";
            }
        }

        #region  Methodes
        /// <summary>
        /// Vérifie que donneeTotal est à jour.
        /// </summary>
        public void InitTotal()
        {
            // On vérifie que l'objet est bien instancié
            if (_Columns == null)
                return;

            // donneeTotal always ends with one module slot per column. When the column count
            // changes, the array is replaced, not resized, so earlier total modules are dropped.
            if (donneeTotal == null)
            {
                donneeTotal = new BListViewItem();
                donneeTotal.data = new BListViewModule[_Columns.Count];
            }
            else if (donneeTotal.data.Length != _Columns.Count)
            {
                donneeTotal.data = new BListViewModule[_Columns.Count];
            }
        }
        #endregion

        #region Initialisation interne par reflection

        /// <summary>
        /// _ClickOff suppresses the next click, double-click or mouse-down forwarded through these
        /// methods, then is cleared. Setting it once blocks one such event.
        /// </summary>
        internal void IClick(EventArgs e)
        {
            if (!_ClickOff)
                OnClick(e);
            _ClickOff = false;
        }
        internal void IDoubleClick(EventArgs e)
        {
            if (!_ClickOff)
                OnDoubleClick(e);
            _ClickOff = false;
        }
        internal void IMouseDown(MouseEventArgs e)
        {
            if (!_ClickOff)
                OnMouseDown(e);
            _ClickOff = false;
        }

        #endregion

        #region  Initialisation interne par delegate

        /// <summary>
        /// Runs only when EditClavier has a subscriber, otherwise e.Valide keeps the value it was
        /// built with. A row out of range gives false. A valid row with a column out of range gives
        /// true. Otherwise the handler gets a new argument with the column's editor, and its
        /// verdict is copied back.
        /// </summary>
        internal void _EvColonneEdit(object sender, EventArgsEdit e)
        {
            if (EditClavier != null)
            {
                if (e.Ligne >= 0 && e.Ligne < Items.Count)
                {
                    if (e.Colonne >= 0 && e.Colonne < Columns.Count)
                    {
                        EventArgsEdit ea = new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, e.Colonne, e.Ligne, _ControlSaisies[_Columns[e.Colonne]._TypeSaisie], e.Column);
                        EditClavier(this, ea);
                        e.Valide = ea.Valide;
                    }
                    else
                        e.Valide = true;
                }
                else
                    e.Valide = false;
            }
        }
        /// <summary>
        /// The page list is recalculated before the event is forwarded, so subscribers see the new
        /// column order already laid out.
        /// </summary>
        internal void ActionChangeColonneDePlace( object sender, EventArgsColonneChange e )
        {
            RefreshPageList() ;
            if (ChangeColonneDePlace != null)
            {
                ChangeColonneDePlace(sender, e);
            }
        }

        /// <summary>
        /// Header clicks are forwarded only when headers are set as clickable.
        /// </summary>
        internal void HeaderClick(object sender, int Index)
        {
            if (_HeaderCliquable && HeaderClickColumn != null)
                HeaderClickColumn(sender, Index);
        }

        #endregion

        #region Panel Erreur

        /// <summary>
        /// Ferme la fenêtre d'erreur pour la saisie
        /// </summary>
        public void CloseSaisieError()
        {
            // Only one error window is kept. It is closed and forgotten before any new one is
            // created.
            if (_CurrentSaisieError != null)
            {
                _CurrentSaisieError.Close();
                _CurrentSaisieError = null;
            }
        }

        #endregion

        #region Validation de la ligne en cours

        /// <summary>
        /// A return of true means stay on the cell, because the edit was refused, validation is
        /// already running, or the editor must keep focus. A return of false lets the caller move.
        /// The work is done only when the selected cell is in range and a SaisieBox edit is active.
        /// A cell that CanIEditLine now rejects lets the move go ahead without committing.
        /// </summary>
        internal bool ValidetedEdit(EventArgsEdit.SensValidation SensDeLaValidation)
        {
            if (_ValidationEncours)
                return true ;
            // This flag blocks re-entry from handlers that send keys or change the selection. The
            // finally block clears it even when an exception occurs.
            _ValidationEncours = true;
            try
            {
                if (_ColSelect >= 0 && _ColSelect < _Columns.Count && _Selected >= 0 && _Selected < _Items.Count && 
                    CaseEditActivate && _SaisieBox)
                {
                    if (!CanIEditLine(_ColSelect, _Selected))
                        return false;
                    #region Saisie sans Control Saisie
                    // When EditActionnerForceCache has subscribers, its verdict comes first. After
                    // each handler the indices are checked again, because a handler may have
                    // closed the edit or changed the selection.
                    if(EditActionnerForceCache != null)
                    {
                        EventArgsEdit ea = new EventArgsEdit(SensDeLaValidation, _ColSelect, _Selected, _ControlSaisies[_Columns[_ColSelect]._TypeSaisie], _Columns[_ColSelect]);
                        EditActionnerForceCache(this, ea);

                        if (!ea.Valide) // Message d'erreurs doit être géré côté dev
                        {
                            // Validation Partie 1.
                            // Ce test est nécessaire pour les cas où la personnalisation de la saisie a 
                            // provoqué une fermeture de la fiche champ pointée par _Selected par exemple pour afficher un control
                            if (_ColSelect >= 0 && _ColSelect < _Columns.Count && _Selected >= 0 && _Selected < _Items.Count && 
                                CaseEditActivate)
                            {
                                // On refusal the editor gets focus back, and the caller keeps the
                                // cell.
                                _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                            }
                            return true;
                        }
                        else
                        {
                            // Validation Partie 1.
                            // Ce test est nécessaire pour les cas où la personnalisation de la saisie a 
                            // provoqué une fermeture de la fiche champ pointée par _Selected par exemple pour afficher une liste de
                            // recherche
                            if (_ColSelect >= 0 && _ColSelect < _Columns.Count && _Selected >= 0 && _Selected < _Items.Count && CaseEditActivate)
                            {
                                // ControleValidating returning false keeps the cell without
                                // raising EditActionnerForce.
                                if (_ControlSaisies[_Columns[_ColSelect]._TypeSaisie].ControleValidating())
                                {
                                    if (EditActionnerForce != null)
                                    {
                                        EditActionnerForce(this, ea);
                                        if (!ea.Valide)
                                        {
                                            // Validation Partie 2 (voir avant)
                                                if (_ColSelect >= 0 && _ColSelect < _Columns.Count && _Selected >= 0 && _Selected < _Items.Count && CaseEditActivate)
                                                {
                                                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Focus();
                                                }
                                            return true;
                                        }
                                    }
                                }
                                else
                                    return true;

                                // The accepted value is written to the item at the column's Index,
                                // its data position, not its display position.
                                _Items[_Selected].data[_Columns[_ColSelect].Index].donnee = _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Donnee;
                            }
                        }
                    }
                    #endregion
                    #region Saisie avec Control Saisie
                    else if(CaseEditActivate)
                    {
                        // Path without a cache handler: editor validation, then
                        // EditActionnerForce, then the commit.
                        ControlSaisie cs = _ControlSaisies[_Columns[_ColSelect]._TypeSaisie];
                        if (cs.ControleValidating())
                        {
                            if (EditActionnerForce != null)
                            {
                                EventArgsEdit ea = new EventArgsEdit(SensDeLaValidation, _ColSelect, _Selected, cs, _Columns[_ColSelect]);
                                EditActionnerForce(this, ea);
                                if (!ea.Valide)// Message d'erreurs doit être géré côté dev
                                {
                                    if (_ColSelect >= 0 && _ColSelect < _Columns.Count && _Selected >= 0 && _Selected < _Items.Count && CaseEditActivate)
                                    {
                                        // A refused edit replaces any previous error window. A new
                                        // hotspot is shown only when the handler set a nonzero
                                        // NoError.
                                        CloseSaisieError();
                                        if (ea.NoError != 0)
                                            _CurrentSaisieError = new ObnoTor.VCtrlHotSpot(cs, ea.NoError);
                                        cs.Focus();
                                    }
                                    return true;
                                }
                            }
                        }
                        else
                            return true;

                        // The editor's Donnee goes into the row's data slot for this column's
                        // Index.
                        _Items[_Selected].data[_Columns[_ColSelect].Index].donnee = cs.Donnee;
                    }
                    #endregion
                }
            }
            catch(Exception e)
            {
                // An exception is logged and the method falls through to false. The caller then
                // moves as if the edit had been accepted.
                logger.RensarenLogs.logs.AddError(e);
            }
            finally
            {
                _TabPress = false;
                _ValidationEncours = false ;
            }
            return false ;
        }
        /// <summary>
        /// Vérifie grâce à l'événement ColonneEditable si on peut éditer la case.
        /// </summary>
        internal bool CanIEditLine(int Colonne, int Ligne)
        {
            // A negative column uses editor 0 and a null header, so handlers must accept a missing
            // column.
            ControlSaisie cs = null;
            BColumnHeader colonneH = null;
            if (Colonne >= 0)
            {
                cs = _ControlSaisies[_Columns[Colonne]._TypeSaisie];
                colonneH = _Columns[Colonne];
            }
            else
            {
                cs = _ControlSaisies[0];
            }
            EventArgsEdit ea = new EventArgsEdit(EventArgsEdit.SensValidation.Aucun, Colonne, Ligne, cs, colonneH);
            // The EditClavier check runs first. A refusal there returns false before
            // EditActionnerForceTotal is raised.
            _EvColonneEdit(this, ea);
            if (!ea.Valide)
                return false;

            // When EditActionnerForceTotal is subscribed, its verdict is the result. Without it, a
            // cell that passed the first check is editable.
            if (EditActionnerForceTotal != null)
            {
                EditActionnerForceTotal(this, ea);
                if (!ea.Valide)
                {
                    // Test necessaire dans le cas d'une editionbox
                    if (CaseEditActivate)
                    {
                        // A refused cell during an active edit closes the edit: editors are
                        // hidden, focus returns to the grid, and the grid repaints.
                        CaseEditActivate = false;
                        _ControlSaisies.SetVisibleFalse();
                        Focus();
                        Invalidate();
                    }
                }

                return ea.Valide;
            }

            return true;
        }
        #endregion

         #region Enregistrement du placement des colonnes
        /// <summary>
        /// Override hook that runs just before the original layout snapshot is taken.
        /// </summary>
        protected virtual void AvantSauvOriginalPosCol()
        {
        }
        /// <summary>
        /// The snapshot is indexed by each column's Index and stores its display position, width
        /// and image. LoadPosCol compares saved data with this array's length, so the snapshot must
        /// exist before a load.
        /// </summary>
        protected void SauvOriginalPosCol()
        {
            AvantSauvOriginalPosCol();

            sauvPosCol = new PosCol[_Columns.Count];
            foreach(BColumnHeader b in _Columns)
            {
                sauvPosCol[b.Index].Order = b.PosIndex;
                sauvPosCol[b.Index].Width = b.Width;
                sauvPosCol[b.Index].StateImageIndex = b.ImageIndex;
            }
        }

        public void LoadPosCol( string name )
        {
            // Loading happens only once the grid is on a form and not in design mode. The form is
            // used to build the storage key.
            if (FindForm() != null && !Parametre.Params.DesignMode)
            {
                // On stoppe les modifications immédiates
                _ImediateModification = false ;

                // Pour eviter de refresher
                SuspendLayout();
                // Every panel and header layout is suspended, so applying many widths and
                // positions does not relayout each time. The finally block resumes them even on a
                // parse error.
                bPanel.SuspendLayout();
                tPanel.SuspendLayout();
                bvScrollBar.SuspendLayout();
                foreach(object b in _Columns)
                {
                    BColumnHeader c = (BColumnHeader)b;
                    c.ControlHeader.SuspendLayout();
                }
                try
                {
                    // The storage key is built once, from the form type, form text, parent name
                    // and the given name, and is then reused by both load and save.
                    if (_NomDeSauveGarde.Length == 0)
                        _NomDeSauveGarde = FindForm().GetType().ToString() + FindForm().Text + Parent.Name + name;
                    // The stored format is "count;order;width;image;..." with three fields per
                    // column. Split gives an empty last item because of the trailing ';', and a
                    // missing entry gives one empty item, so length 1 means nothing stored.
                    string[] string_PosCol = ((String)_UserConfort.LoadParam( _NomDeSauveGarde +  ".SauvPosCol.Table" , "")).Split(';');
                    if (string_PosCol.Length > 1)
                    {
                        // Nb de colonne
                        int limit = Convert.ToInt32(string_PosCol[0]);

                        PosCol[] res = new PosCol[limit];
                        // Column i reads items i*3+1 to i*3+3. For "2;1;80;-1;0;120;-1;", column 0
                        // gets order 1 and width 80, and column 1 gets order 0 and width 120.
                        for(int i = 0; i < limit; i++)
                        {
                            res[i].Order				  = Convert.ToInt32(string_PosCol[i*3+1]);
                            res[i].Width				  = Convert.ToInt32(string_PosCol[i*3+2]);
                            // The saved image index is applied only when _SauveIcone is set,
                            // otherwise -1 is used.
                            if (_SauveIcone)
                                res[i].StateImageIndex		= Convert.ToInt32(string_PosCol[i*3+3]);
                            else
                                res[i].StateImageIndex		= -1;
                        }
                        
                        // Si on trouve des données on les applique s'il y a autant de colonnes que lors de la sauvegarde
                        if (res != null)
                        {
                            // The saved layout is applied only if its column count matches the
                            // snapshot. This keeps a layout saved for a different set of columns
                            // from being used.
                            if (res.Length == sauvPosCol.Length)
                            {
                                RestorePosCol(res);
                            }
                        }
                    }
                }
                finally
                {
                    // Immediate modification is turned back on before layouts resume, including
                    // after an exception.
                    _ImediateModification = true ;

                    // Remise des layout
                    foreach(object b in _Columns)
                    {
                        BColumnHeader c = (BColumnHeader)b;
                        c.ControlHeader.ResumeLayout();
                    }

                    tPanel.ResumeLayout();
                    bPanel.ResumeLayout();
                    bvScrollBar.ResumeLayout();
                    ResumeLayout();
                }

            }
        }
        public void SauvPosCol( string name )
        {
            try
            {
                // Nothing is saved in design mode or without a user settings store.
                if (Parametre.Params.DesignMode || _UserConfort == null)
                    return ;
                // On sauve lorsque le parent de cette grille est rempli
                // Dans le cas contraire le layout est foireux

                PosCol[] actualPosCol = new PosCol[_Columns.Count];
                // Meme chose que SauvOriginelPosCol mais pas au meme moment
                foreach(BColumnHeader b in _Columns)
                {
                    // A hidden column's width is saved from SauvWidth, so it reopens at its former
                    // width and not its hidden width.
                    if (b.NonVisible)
                        actualPosCol[b.Index].Width = b.SauvWidth;
                    else
                        actualPosCol[b.Index].Width = b.Width;
                    actualPosCol[b.Index].StateImageIndex = b.ImageIndex;
                    actualPosCol[b.Index].Order = b.PosIndex;
                }

                Form f = FindForm();
                Control c = Parent;
                // A form and a parent are needed to build the storage key, and an empty column set
                // is not saved.
                if (f != null && c != null && actualPosCol.Length > 0)
                {
					if (_NomDeSauveGarde.Length == 0)
						_NomDeSauveGarde = f.GetType().ToString() + f.Text + c.Name + name;

                    // Two columns at display positions 1 and 0 with widths 80 and 120, without
                    // icons, give "2;1;80;-1;0;120;-1;", the format LoadPosCol reads back.
                    string sav = actualPosCol.Length.ToString() + ";";
                    for (int i = 0; i < actualPosCol.Length; i++)
                    {
                        string str = sav;
                        sav = str + actualPosCol[i].Order.ToString() + ";" + actualPosCol[i].Width.ToString() + ";" + actualPosCol[i].StateImageIndex.ToString() + ";";
                    }
                    _UserConfort.SauvParam(_NomDeSauveGarde + ".SauvPosCol.Table", sav);
                }
            }
            catch( Exception e )
            {
                // A failed save is logged as a warning with a translated message, and the
                // exception is not rethrown.
                logger.RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur à la sauvegarde de la position des colonnes de listes"), e));
            }
        }
        #endregion

        /// <summary>
        /// Columns are first ordered by logical Index, so resPosCol[i] applies to the column whose
        /// Index is i. Only entries that exist in resPosCol are applied.
        /// </summary>
        protected void RestorePosCol(PosCol[] resPosCol)
        {
            SuspendLayout();
            bPanel.SuspendLayout();

            BColumnHeader[] sortCol = new BColumnHeader[_Columns.Count]; 
            foreach(BColumnHeader b in _Columns)
            {
                sortCol[b.Index] = b;	
            }
            for(int i =0; i < _Columns.Count; i++)
            {
                if (i < resPosCol.Length)
                {
                    sortCol[i].Width = resPosCol[i].Width;
                    if (_SauveIcone)
                    {
                        sortCol[i].ImageIndex = resPosCol[i].StateImageIndex;
                    }
                    // The display position is set after the width and image. Hidden columns are
                    // then hidden again, and each column is notified of its changed behaviour.
                    sortCol[i].PosIndex = resPosCol[i].Order;

                    if (sortCol[i].NonVisible)
                        sortCol[i].Cacher();
                    sortCol[i].OnModificationComportement();
                }
            }
            bPanel.ResumeLayout();
            ResumeLayout();

            // After layout resumes, the page list is rebuilt, the panel repaints, SauveBrowse runs
            // and SelectAllSelected is raised.
            RefreshPageList();
            bPanel.Invalidate();

            SauveBrowse();
            if (SelectAllSelected != null)
            {
                SelectAllSelected(this, EventArgs.Empty);
            }
        }

        #region _NombreageRetaillee

        /// <summary>
        /// The output depends on the runtime type. Integers and doubles use their helpers,
        /// TPourcent, TMonnaie and string use ToString, and dates use ReturnDate. DBNull, null and
        /// any other type, decimal included, give an empty string.
        /// </summary>
        public static string ReturnFormat(object o)
        {
            if (o is long) return ReturnEntier(o);
            else if (o is int) return ReturnEntier(o);
            else if (o is double) return ReturnDouble(o);
            else if (o is TPourcent) return ((TPourcent)o).ToString();
            else if (o is TMonnaie) return ((TMonnaie)o).ToString();
            else if (o is string) return o.ToString();
            else if (o is DBNull) return "";
            else if (o is DateTime) return ReturnDate(o);
            return "";
        }

        /// <summary>
        /// Null gives 0. The first space and the character after it are removed before parsing, and
        /// a string that ends up empty gives 0. The rest is parsed with LoadPack.CurrentCulture.
        /// </summary>
        public static double ReturnMonetaire(string sM)
        {
            if (sM == null)
                return 0;
            int posEsp = sM.IndexOf(" ");
            if (posEsp >= 0)
                sM = sM.Remove(posEsp, 2);
            if (sM == "")
                return 0;
            return Convert.ToDouble(sM, LoadPack.CurrentCulture);
        }
        /// <summary>
        /// Supported numeric types and TPourcent or TMonnaie values are turned into a double, and
        /// any other type counts as 0. A zero value returns an empty string, not a formatted zero.
        /// </summary>
        public static string ReturnMonetaire(object o)
        {
            double valeur = 0;
            if (o is double) valeur = (double)o;
            else if (o is decimal) valeur = Convert.ToDouble((decimal)o);
            else if (o is TPourcent) valeur = ((TPourcent)o).donnee;
            else if (o is TMonnaie) valeur = ((TMonnaie)o).donnee;
            else if (o is long) valeur = Convert.ToDouble((long)o);
            else if (o is int) valeur = Convert.ToDouble((int)o);
            else if (o is short) valeur = Convert.ToDouble((short)o);
            else if (o is byte) valeur = (byte)o;
            else if (o is DBNull) valeur = 0;
            // The culture's number format is cloned before the decimal count is set, so the shared
            // culture object is not changed.
            System.Globalization.NumberFormatInfo format = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            // The number of currency decimals comes from the current user's TailleDecimal setting.
            format.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
            if (valeur != 0)
                return string.Format(format, "{0:C}", valeur).Trim();
            return "";
        }

        /// <summary>
        /// Unlike the object overload, this one formats zero as well. A double argument picks this
        /// overload at compile time.
        /// </summary>
        public static string ReturnMonetaire(double d)
        {
            System.Globalization.NumberFormatInfo format = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            format.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
            return string.Format(format, "{0:C}", d).Trim();
        }
        #endregion
    }

    #endregion
}
