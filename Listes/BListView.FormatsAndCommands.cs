/*
 * Static, culture-aware helpers turn dates, integers, doubles and percentages into display text,
 * and parse text back into numbers; most of them show zero or an unknown type as an empty string.
 * The instance methods act on the shared item collection (_Items), the selection (_Selected,
 * _ColSelect and _ListeMultiSelect), the columns and the scroll bars. They open and close the tree
 * by flipping the sign of each node's _Niveau, set or invert checkboxes in bulk and raise
 * CheckBoxPressed, and replace the whole collection on the UI thread with an optional sort that
 * keeps the selected item. Further methods start cell editing, scroll a column into view, select
 * all or invert the multi-selection, and build the show/hide column menu. _TypeSaisie splits a
 * search string on ':' and converts each part to the type of its search column.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using LoadResources;
using TemplateObjet;
using TemplateObjet.API;
using MelnoBex;
using logger;

namespace Listes
{
	//
	// Contrôle liste image multifonction
	//
	public partial class BListView : Control, TemplateObjet.IUpdateIU
    {

        #region Fonctions de conversion de format

        #region Date
        /// <summary>
        /// Years below 1000 come back as an empty string, so DateTime.MinValue (year 1) shows as a
        /// blank cell. Other dates use the short date pattern "d" of LoadPack.CurrentCulture.
        /// </summary>
        public static string ReturnDate(DateTime d)
        {
            if (d.Year < 1000) return ""; else return String.Format(LoadPack.CurrentCulture, "{0:d}", d).Trim();
        }
        /// <summary>
        /// Any value that is not a boxed DateTime, including null and DBNull, gives an empty
        /// string. Dates follow the same year-1000 cut-off as the DateTime overload.
        /// </summary>
        public static string ReturnDate(Object o)
        {
            if (o is System.DateTime)
            {
                if (((DateTime)o).Year < 1000) return ""; else return String.Format(LoadPack.CurrentCulture, "{0:d}", (DateTime)o).Trim();
            }
            else return "";
        }
        #endregion

        #region Entiers
        /// <summary>
        /// Zero shows as an empty string. Any other value uses "n0", which adds group separators
        /// and no decimals: under an English culture 1234567 gives "1,234,567".
        /// </summary>
        public static string ReturnEntier(int i32)
        {
            if (i32 != 0)
            {
                return String.Format(LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
            }
            else return "";
        }
        /// <summary>
        /// Same rule as the int overload, widened to long.
        /// </summary>
        public static string ReturnEntier(long i32)
        {
            if (i32 != 0)
            {
                return String.Format(LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
            }
            else return "";
        }
        /// <summary>
        /// Converts the common numeric boxes to long before formatting; any other type (string,
        /// null, float, DBNull) stays 0 and so gives an empty string.
        /// </summary>
        public static string ReturnEntier(Object o)
        {
            long i32 = 0;
            if (o is System.Int64)
            {
                i32 = (long)o;
            }
            else if (o is System.Int32)
            {
                i32 = System.Convert.ToInt64((int)o);
            }
            else if (o is System.Int16)
            {
                i32 = System.Convert.ToInt64((short)o);
            }
            else if (o is System.Byte)
            {
                i32 = System.Convert.ToInt64((byte)o);
            }
            else if (o is System.Double)
            {
                // Convert.ToInt64 rounds a double to the nearest integer with ties to even, so 2.5
                // becomes 2 and 3.5 becomes 4; values outside the long range throw
                // OverflowException.
                i32 = System.Convert.ToInt64((double)o);
            }
            else if (o is System.Decimal)
            {
                // Decimal follows the same to-even rounding as double.
                i32 = System.Convert.ToInt64((decimal)o);
            }
            else if (o is System.DBNull)
            {
                i32 = 0;
            }

            // A value that rounds to zero, for example 0.4, also ends up as an empty string.
            if (i32 != 0)
            {
                return String.Format(LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
            }
            else return "";
        }

        /// <summary>
        /// Same conversion as ReturnEntier(Object), but zero and unrecognised types are shown as
        /// "0" instead of an empty string.
        /// </summary>
        public static string ReturnEntier0(Object o)
        {
            long i32 = 0;
            if (o is System.Int64)
            {
                i32 = (long)o;
            }
            else if (o is System.Int32)
            {
                i32 = System.Convert.ToInt64((int)o);
            }
            else if (o is System.Int16)
            {
                i32 = System.Convert.ToInt64((short)o);
            }
            else if (o is System.Byte)
            {
                i32 = System.Convert.ToInt64((byte)o);
            }
            else if (o is System.Double)
            {
                i32 = System.Convert.ToInt64((double)o);
            }
            else if (o is System.Decimal)
            {
                i32 = System.Convert.ToInt64((decimal)o);
            }
            else if (o is System.DBNull)
            {
                i32 = 0;
            }

            return String.Format(LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
        }

        /// <summary>
        /// Same type dispatch as ReturnEntier(Object), returning the raw long; an unrecognised type
        /// or DBNull gives 0 and does not throw.
        /// </summary>
        public static long ConvertEntier(Object o)
        {
            long i32 = 0;
            if (o is System.Int64)
            {
                i32 = (long)o;
            }
            else if (o is System.Int32)
            {
                i32 = System.Convert.ToInt64((int)o);
            }
            else if (o is System.Int16)
            {
                i32 = System.Convert.ToInt64((short)o);
            }
            else if (o is System.Byte)
            {
                i32 = System.Convert.ToInt64((byte)o);
            }
            else if (o is System.Double)
            {
                i32 = System.Convert.ToInt64((double)o);
            }
            else if (o is System.Decimal)
            {
                i32 = System.Convert.ToInt64((decimal)o);
            }
            else if (o is System.DBNull)
            {
                i32 = 0;
            }
            return i32;
        }
		
        /// <summary>
        /// Returns an int, unlike the other ReturnEntier overloads; a string argument binds here
        /// rather than to the Object overload. Null or blank text gives 0.
        /// </summary>
        public static int ReturnEntier(string s32)
        {
			try {
				if (s32 == null) return 0;
				if (s32.Trim() == "") return 0;
				// The text is parsed as a double first, so decimals are accepted; the cast to int
				// then truncates toward zero, giving 12 for "12.9" and -3 for "-3.7" where '.' is
				// the decimal separator.
				double dbl = Convert.ToDouble(s32, LoadPack.CurrentCulture);
				return (int)dbl;
				
			}
			catch (System.Exception e) {
				// Any parse failure is rethrown as UEG_Exception, carrying the inner exception and
				// the translated label "Entier".
				throw new UEG_Exception(e, 16777225, LoadPack.Translate("Entier"));
			} 
        }
        #endregion

        #region Double
        /// <summary>
        /// Zero gives an empty string; other values use the class's _FormatDecimal format string
        /// with LoadPack.CurrentCulture.
        /// </summary>
        public static string ReturnDouble(double D)
        {
            if (D != 0)
            {
                return String.Format(LoadPack.CurrentCulture, _FormatDecimal, D).Trim();
            }
            else return "";
        }
        /// <summary>
        /// The numeric boxes are widened to double; any other type stays 0 and so gives an empty
        /// string.
        /// </summary>
        public static string ReturnDouble(object o)
        {
            double D = 0;
            if (o is System.Double)
            {
                D = (double)o;
            }
            else if (o is System.Decimal)
            {
                D = System.Convert.ToDouble((decimal)o);
            }
            else if (o is System.Int64)
            {
                D = System.Convert.ToDouble((long)o);
            }
            else if (o is System.Int32)
            {
                D = System.Convert.ToDouble((int)o);
            }
            else if (o is System.Int16)
            {
                D = System.Convert.ToDouble((short)o);
            }
            else if (o is System.Byte)
            {
                D = System.Convert.ToDouble((byte)o);
            }
            else if (o is System.DBNull)
            {
                D = 0;
            }
            if (D != 0)
            {
                return String.Format(LoadPack.CurrentCulture, _FormatDecimal, D).Trim();
            }
            else return "";
        }
        /// <summary>
        /// Same as ReturnDouble(object), but zero and unknown types are still formatted with
        /// _FormatDecimal instead of being blanked.
        /// </summary>
        public static string ReturnDouble0(object o)
        {
            double D = 0;
            if (o is System.Double)
            {
                D = (double)o;
            }
            else if (o is System.Decimal)
            {
                D = System.Convert.ToDouble((decimal)o);
            }
            else if (o is System.Int64)
            {
                D = System.Convert.ToDouble((long)o);
            }
            else if (o is System.Int32)
            {
                D = System.Convert.ToDouble((int)o);
            }
            else if (o is System.Int16)
            {
                D = System.Convert.ToDouble((short)o);
            }
            else if (o is System.Byte)
            {
                D = System.Convert.ToDouble((byte)o);
            }
            else if (o is System.DBNull)
            {
                D = 0;
            }

            return String.Format(LoadPack.CurrentCulture, _FormatDecimal, D).Trim();
        }

        /// <summary>
        /// Numeric value of a cell as a double; unknown types and DBNull return 0 and do not throw.
        /// </summary>
        public static double ConvertDouble(object o)
        {
            double D = 0;
            if (o is System.Double)
            {
                D = (double)o;
            }
            else if (o is System.Decimal)
            {
                D = System.Convert.ToDouble((decimal)o);
            }
            else if (o is System.Int64)
            {
                D = System.Convert.ToDouble((long)o);
            }
            else if (o is System.Int32)
            {
                D = System.Convert.ToDouble((int)o);
            }
            else if (o is System.Int16)
            {
                D = System.Convert.ToDouble((short)o);
            }
            else if (o is System.Byte)
            {
                D = System.Convert.ToDouble((byte)o);
            }
            else if (o is System.DBNull)
            {
                D = 0;
            }
            return D;
        }

        public static double ReturnDouble(string sD)
        {
            if (sD == null) return 0;
            if (sD == "") return 0;
            return Convert.ToDouble(sD, LoadPack.CurrentCulture);
        }
        #endregion

        #region Pourcentage
        /// <summary>
        /// Same numeric dispatch as ReturnDouble(object); zero and unknown types give an empty
        /// string.
        /// </summary>
        public static string ReturnPourcentage(object o)
        {
            double P = 0;
            if (o is System.Double)
            {
                P = (double)o;
            }
            else if (o is System.Decimal)
            {
                P = System.Convert.ToDouble((decimal)o);
            }
            else if (o is System.Int64)
            {
                P = System.Convert.ToDouble((long)o);
            }
            else if (o is System.Int32)
            {
                P = System.Convert.ToDouble((int)o);
            }
            else if (o is System.Int16)
            {
                P = System.Convert.ToDouble((short)o);
            }
            else if (o is System.Byte)
            {
                P = System.Convert.ToDouble((byte)o);
            }
            else if (o is System.DBNull)
            {
                P = 0;
            }
            
            if (P != 0)
            {
                // The "P" format multiplies by 100 and adds the culture's percent sign, so 0.125
                // shows as 12.50 with that sign at the culture's default precision.
                return String.Format(LoadPack.CurrentCulture, "{0:P}", P).Trim();
            }
            else return "";
        }

        public static string ReturnPourcentage(double P)
        {
            if (P != 0)
            {
                return String.Format(LoadPack.CurrentCulture, "{0:P}", P).Trim();
            }
            else return "";
        }

        /// <summary>
        /// This parse does not divide by 100, so "12.5%" returns 12.5, not the 0.125 that
        /// ReturnPourcentage(double) would need to print "12.50 %" again.
        /// </summary>
        public static double ReturnPourcentage(string sP)
        {
            if (sP == null) return 0;
            // Only the first '%' is removed.
            int i = sP.IndexOf("%");
            if (i >= 0)
            {
                sP = sP.Remove(i, 1);
            }
            // A lone "%" becomes "" here and returns 0.
            if (sP == "") return 0;

            return Convert.ToDouble(sP, LoadPack.CurrentCulture);
        }
        #endregion

        #endregion

        /// <summary>
        /// Popup event handler that forwards to the parameterless MBrowse_Popup overload.
        /// </summary>
        private void MBrowse_Popup(object sender, EventArgs e)
        {
            MBrowse_Popup();
        }

        /// <summary>
        /// Ferme l'arbre
        /// </summary>
        public void CloseTree()
        {
            // Without _ListTree the list is flat and there is nothing to collapse.
            // _ImediateModification is cleared while nodes change and set again before the single
            // repaint.
            if (_Items._ListTree == null) return;
            _ImediateModification = false;

            // The loop runs from the end so that lower indices stay valid if closing a node
            // shrinks _Items.
            for (int i = _Items.Count - 1; i >= 0; i--)
            {
                if (_Items[i]._Niveau > 0) _Items[i].CloseTree();
            }
            // The sign of _Niveau holds the open/closed state: a node at 2 is stored as -2 while
            // closed. Level 0 nodes are never flipped.
            for (int i = 0; i < _Items._ListTree.Count; i++)
            {
                if (_Items._ListTree[i]._Niveau > 0) _Items._ListTree[i]._Niveau = -_Items._ListTree[i]._Niveau;
            }

            _ImediateModification = true;
            // The row count may have changed, so the scroll range is reset and the view goes back
            // to the first row.
            bvScrollBar.Maximum = _Items.Count - 1;
            _PremierVisible = 0;
            bvScrollBar.Invalidate();
            bPanel.Invalidate();

        }

        #region Open tree
        /// <summary>
        /// Ouvre l'arbre, en gardant la même position
        /// </summary>
        public void OpenTree()
        {
            // A flat list (no _ListTree) is left unchanged; _ImediateModification is cleared
            // during the changes as in CloseTree.
            if (_Items._ListTree == null) return;

            _ImediateModification = false;
            // Count is read again on each pass, so children inserted by OpenTree are also visited
            // and closed subnodes among them get opened as well.
            for (int i = 0; i < _Items.Count; i++)
            {
                if (_Items[i]._Niveau < 0) _Items[i].OpenTree();

            }
            for (int i = 0; i < _Items._ListTree.Count; i++)
            {
                // Negative levels return to positive, the reverse of CloseTree. _PremierVisible is
                // not reset here, which is how the scroll position is kept.
                if (_Items._ListTree[i]._Niveau < 0) _Items._ListTree[i]._Niveau = -_Items._ListTree[i]._Niveau;
            }

            _ImediateModification = true;
            bvScrollBar.Maximum = _Items.Count - 1;
            bvScrollBar.Invalidate();
            bPanel.Invalidate();
        }
        #endregion

        #region Gestion des checkbox



        /// <summary>
        /// On the tree column only leaves (_NBChild == 0) are set through CheckTree, and only those
        /// leaves go into the event. On any other column the cell Tag at _PosIndex of every row is
        /// set and the whole collection is passed to CheckBoxPressed.
        /// </summary>
        public void CheckBoxAll(BColumnHeader CheckColumn)
        {
            if (_TreeColumn != null && _TreeColumn == CheckColumn)
            {
                List<BListViewItem> list = new List<BListViewItem>();
                for (int i = 0; i < _Items._ListTree.Count; i++)
                {
                    if (_Items._ListTree[i]._NBChild == 0)
                    {
                        _Items._ListTree[i].CheckTree = CheckState.Checked;
                        list.Add(_Items._ListTree[i]);
                    }
                }

                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(list, CheckColumn));
            }
            else
            {
                for (int i = 0; i < _Items.Count; i++)
                {
                    _Items[i].data[CheckColumn._PosIndex].Tag = CheckState.Checked;
                }
                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(_Items, CheckColumn));
            }
            Invalidate();
        }


        /// <summary>
        /// In tree mode every node is unchecked, not only leaves, but the event still lists only
        /// the leaves. The flat branch mirrors CheckBoxAll.
        /// </summary>
        public void UnCheckBoxAll(BColumnHeader CheckColumn)
        {
            if (_TreeColumn != null && _TreeColumn == CheckColumn)
            {
                List<BListViewItem> list = new List<BListViewItem>();
                for (int i = 0; i < _Items._ListTree.Count; i++)
                {
                    _Items._ListTree[i].CheckTree = CheckState.Unchecked;
                    if (_Items._ListTree[i]._NBChild == 0)
                    {
                        list.Add(_Items._ListTree[i]);
                    }
                }
                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(list, CheckColumn));
            }
            else
            {
                for (int i = 0; i < _Items.Count; i++)
                {
                    _Items[i].data[CheckColumn._PosIndex].Tag = CheckState.Unchecked;
                }
                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(_Items, CheckColumn));
            }
            Invalidate();
        }


        /// <summary>
        /// The current state is read from the cell Tag; a Tag that is not a CheckState counts as
        /// Unchecked. Indeterminate matches neither test and is left as it is.
        /// </summary>
        public void InvertCheckBox(BColumnHeader InvertColumn)
        {
            if (_TreeColumn != null && _TreeColumn == InvertColumn)
            {
                List<BListViewItem> list = new List<BListViewItem>();
                for (int i = 0; i < _Items._ListTree.Count; i++)
                {
                    CheckState etat = CheckState.Unchecked;
                    if (_Items._ListTree[i].data[InvertColumn._PosIndex].Tag is CheckState) etat = (CheckState)_Items._ListTree[i].data[InvertColumn._PosIndex].Tag;
                    // In tree mode the new state goes through the CheckTree setter rather than the
                    // Tag directly.
                    if (etat == CheckState.Unchecked) _Items._ListTree[i].CheckTree = CheckState.Checked;
                    else if (etat == CheckState.Checked) _Items._ListTree[i].CheckTree = CheckState.Unchecked;
                    if (_Items._ListTree[i]._NBChild == 0)
                    {
                        list.Add(_Items._ListTree[i]);
                    }
                }
                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(list, InvertColumn));
            }
            else
            {
                for (int i = 0; i < _Items.Count; i++)
                {
                    CheckState etat = CheckState.Unchecked;
                    if (_Items[i].data[InvertColumn._PosIndex].Tag is CheckState) etat = (CheckState)_Items[i].data[InvertColumn._PosIndex].Tag;
                    if (etat == CheckState.Unchecked) _Items[i].data[InvertColumn._PosIndex].Tag = CheckState.Checked;
                    else if (etat == CheckState.Checked) _Items[i].data[InvertColumn._PosIndex].Tag = CheckState.Unchecked;
                }
                if (CheckBoxPressed != null) CheckBoxPressed(this, new EventArgsCheckBox(_Items, InvertColumn));
            }
            Invalidate();
        }


        #endregion

        #region Invoke items (modification)
        /// <summary>
        /// Queues _InvokeItems on the control's UI thread without waiting, so a worker thread can
        /// hand over a filled collection. Like any BeginInvoke, this needs the control's window
        /// handle to exist.
        /// </summary>
        public virtual void BeginInvokeItems(BListViewItemCollection Items, bool OrderListAfterFill)
        {
            BeginInvoke(new PInvokeItems(this._InvokeItems), new object[]
            {
                Items,
                OrderListAfterFill
            });
        }

        /// <summary>
        /// Same as the other overload with no sort after the fill.
        /// </summary>
        public virtual void BeginInvokeItems(BListViewItemCollection Items)
        {
            BeginInvoke(new PInvokeItems(this._InvokeItems), new object[]
            {
                Items,
                false
            });
        }

        /// <summary>
        /// Synchronous version: the caller blocks until _InvokeItems has run on the UI thread.
        /// </summary>
        public virtual void InvokeItems(BListViewItemCollection Items)
        {
            Invoke(new PInvokeItems(this._InvokeItems), new object[]
            {
                Items,
                false
            });
        }

        /// <summary>
        /// Runs on the UI thread. The new collection replaces the old one and gets a back-reference
        /// to this control before anything reads it.
        /// </summary>
        private void _InvokeItems(BListViewItemCollection Items, bool OrderListAfterFill)
        {
            _Items = Items;
            _Items.ListView = this;

            //Ajoute dans la liste d'Item1 les éléments a check s'il y'en as 
            _ControlCheckTree(Items);

            // The view restarts at the top. A selection past the end is pulled back through the
            // Selected property, so an empty collection gives -1.
            _PremierVisible = 0;
            if (_Selected > _Items.Count - 1) Selected = _Items.Count - 1;
            if (OrderListAfterFill)
            {
                // With row 0 selected, a fresh item that is not in the list is passed instead of
                // the current first row. The selection is therefore not tied to that row, and the
                // final clamp in OrderList puts it back on index 0 of the sorted list.
                if (_Selected == 0)
                {
                    BListViewItem LVI = new BListViewItem();
                    OrderList(LVI);
                }
                else OrderList();

            }
            Invalidate();
        }
        #endregion

        #region OrderList
        /// <summary>
        /// Sorting is needed only if at least one column has an ImageIndex other than -1, AutoTrie
        /// set and is not NonVisible. With no columns the answer is false.
        /// </summary>
        public bool DoitOnTrier()
        {
            if (Columns == null) return false;
            bool b = false;
            foreach (BColumnHeader col in Columns)
            {
                if (col.ImageIndex != -1 && col.AutoTrie && !col.NonVisible)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// The selected item object, not its index, is captured before sorting, so the selection
        /// follows that row to its new position.
        /// </summary>
        public virtual void OrderList()
        {
            BListViewItem _SelectedItem = null;
            if (Selected >= 0 && Selected < Items.Count)
            {
                _SelectedItem = Items[Selected];
            }
            OrderList(ref _SelectedItem, Items);
        }

        public void OrderList(BListViewItem IndexDeSelection)
        {
            OrderList(ref IndexDeSelection, Items);
        }

        public void OrderList(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie) {
			OrderList(ref  IndexDeSelection, ItemsTrie, true);
		}

        // Cette fonction ordonne uniquement une liste d'item passée en parametre à la fonction,
        // afin de ne pas changer eventuellement les chaines ou autres, si lors de l'appel de la fonction
        // l'utilisateur modifie les données
        public virtual void OrderList(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie, bool newSelect)
        {
            //Si un tri est demandé on l'applique
            try
            {
                // The selection is tracked by item reference and looked up again by IndexOf after
                // the sort.
                BListViewItem IndexDeSelectionLocal = null;
                if (IndexDeSelection != null)
                {
                    IndexDeSelectionLocal = IndexDeSelection;
                }
                if (ItemsTrie.Count > 0)
                {
                    if (DoitOnTrier())
                    {
                        // myReverserClass receives the control so that it can compare according to
                        // its columns.
                        ItemsTrie.Sort(new myReverserClass(this));
                    }
                    if (Items != ItemsTrie) Items = ItemsTrie;

                    if (IndexDeSelectionLocal != null)
                    {
                        int iIndexLocal = ItemsTrie.IndexOf(IndexDeSelectionLocal);
                        // With newSelect, the index goes through the Selected property, and
                        // AnnounceNewSelection is called when the index is unchanged, so listeners
                        // hear about it either way. Without newSelect only the _Selected field is
                        // written and no notification is sent.
                        if (newSelect) {
                            if (iIndexLocal != Selected) Selected = iIndexLocal; else
                            {
                                AnnounceNewSelection();
                            }
                        }
                        else {
                            if (iIndexLocal != _Selected) _Selected = iIndexLocal;
                        }
                    }
                }
                else
                {
                    if (Items != ItemsTrie) Items = ItemsTrie;

                    if (IndexDeSelectionLocal != null)
                    {
                        int iIndexLocal = ItemsTrie.IndexOf(IndexDeSelectionLocal);
                        if (newSelect) {
                            if (iIndexLocal != Selected) Selected = iIndexLocal; else
                            {
                                AnnounceNewSelection();
                            }
                        }
                        else {
                            _Selected = iIndexLocal;
                        }
                    }
                }
                // Without a reference item, a still valid selection is announced again, but only
                // in newSelect mode.
                if (IndexDeSelection == null)
                {
                    if (SelectValide() && newSelect)
                    {
                        AnnounceNewSelection();
                    }
                }

                // The final clamp keeps the selection in range: with 5 rows, 7 becomes 4; -1
                // becomes 0 when rows exist; an empty list gives Count - 1 = -1.
                if (newSelect) {
                    if (_Selected >= ItemsTrie.Count) Selected = ItemsTrie.Count - 1;
                    if (_Selected < 0 && ItemsTrie.Count > 0) Selected = 0;
                }
                else {
                    if (_Selected >= ItemsTrie.Count) _Selected = ItemsTrie.Count - 1;
                    if (_Selected < 0 && ItemsTrie.Count > 0) _Selected = 0;
                }
            }
            catch (Exception e)
            {
                // Any failure during sorting or reselection is wrapped in UEG_Exception with the
                // inner exception kept.
                throw new UEG_Exception(e, 16777228);
            }
        }

        #endregion

        #region Edit
        /// <summary>
        /// Works only when no cell is being edited and a valid row is selected. The search starts
        /// at column 0 when _ColSelect is 0 or below, otherwise at the current column, and stops at
        /// the first column that GetColonneEdit allows for that row.
        /// </summary>
        public void EditPremiereCase()
        {
            if (!CaseEditActivate && _Selected >= 0 && _Selected < Items.Count)
            {
                if (!CanIEditLine(_ColSelect, _Selected)) return;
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
                // If no editable column was found, _ColSelect keeps its value and this check
                // decides whether editing starts.
                if (_Selected >= 0 && _Selected < Items.Count && _ColSelect >= 0 && _ColSelect < Columns.Count)
                {
                    CaseEditActivate = true;
                    // _ForceLoadEdit makes _LectureSaisie load the cell into the editor; the
                    // editor control is the one at the column's _TypeSaisie index, and its text is
                    // then fully selected.
                    _ForceLoadEdit = true;
                    _LectureSaisie();
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SelectAll();
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Both checks must pass: edit boxes enabled and the cell editable for that row. The fields
        /// are then set directly, bypassing the Selected and ColSelect properties and what they
        /// trigger.
        /// </summary>
        public void EditCase(int Ligne, int Colonne)
        {
            if ((_SaisieBox && _Columns[Colonne].GetColonneEdit(Ligne) && CanIEditLine(Colonne, Ligne)))
            {
                _ColSelect = Colonne;
                _Selected = Ligne;

                if (_Selected >= 0 && _Selected < Items.Count && _ColSelect >= 0 && _ColSelect < Columns.Count)
                {
                    CaseEditActivate = true;
                    _ForceLoadEdit = true;
                    _LectureSaisie();
                    _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].SelectAll();
                }
                else Refresh();
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Editor of the current column, chosen by its _TypeSaisie index. Returns null when there
        /// are no columns, no column is selected or the index is outside _ControlSaisies.
        /// </summary>
        public ControlSaisie GetControlSaisie()
        {
            if (_Columns == null) return null;
            if (_ColSelect >= 0 && _ColSelect < _Columns.Count)
                if (_Columns[_ColSelect]._TypeSaisie >= 0 && _Columns[_ColSelect]._TypeSaisie < _ControlSaisies.Count)
                    return (_ControlSaisies[_Columns[_ColSelect]._TypeSaisie]);
            return null;
        }

        #region Scroll


        #region Ensure Visible
        /// <summary>
        /// Columns are matched by their Index property, not by list position. ScrollPos adds the
        /// widths of the headers before the target, because Column is set before the add on the
        /// target's own pass.
        /// </summary>
        public void EnsureVisibleColumn(int Index)
        {
            if (!bhScrollBar.Visible || Index == -1) return;
            int ScrollWisth = 0;
            int ScrollPos = 0;
            BColumnHeader Column = null;

			if (_MultiSelect) ScrollWisth += benColumnCheck0.Width;
            for (int i = 0; i < _Columns.Count; i++)
            {
                BColumnHeader Col = _Columns[i];
                if (Col.Index == Index)
                {
                    Column = Col;
                }
                ScrollWisth += Col.ControlHeader.Width;
                if (Column == null) ScrollPos += Col.ControlHeader.Width;
            }

            // With widths 100, 150 and 80 and the third column as target, ScrollPos is 250. With
            // the scroll value at 0 and a panel 200 wide, the right edge is at 330.
            int posColRight = ScrollPos - bhScrollBar.Value + Column.ControlHeader.Width;
            int posColLeft = ScrollPos - bhScrollBar.Value;
            if (posColLeft < 0)
            {
                // A column cut off on the left is scrolled so that its left edge sits at the
                // panel's edge, capped at Maximum.
                if (ScrollPos < bhScrollBar.Maximum)
                    bhScrollBar.Value = ScrollPos;
                else
                    bhScrollBar.Value = bhScrollBar.Maximum;
                _CalculPosHeader(-bhScrollBar.Value);
                Invalidate();
            }
            else if (posColRight > bPanel.Width)
            {
                // A column cut off on the right is scrolled so that its right edge meets the
                // panel's edge: 250 + 80 - 200 = 130 in the example. The value exceeds the current
                // one because posColRight was greater than the width.
                int tmpValue = ScrollPos + Column.ControlHeader.Width - bPanel.Width;
                if (tmpValue < bhScrollBar.Maximum)
                    bhScrollBar.Value = ScrollPos + Column.ControlHeader.Width - bPanel.Width;
                else
                    bhScrollBar.Value = bhScrollBar.Maximum;
                // Header controls are moved by the negative scroll value so they stay aligned with
                // the painted cells.
                _CalculPosHeader(-bhScrollBar.Value);
                Invalidate();
            }
        }
        public void EnsureVisibleColumn(BColumnHeader colonne)
        {
            EnsureVisibleColumn(colonne.Index);
        }
        #endregion

        #region Scroll Methodes
        private void bvScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (InverseSelectSelected != null) InverseSelectSelected(this, e);
        }

        private void bhScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (ImpressionDemandee != null) ImpressionDemandee(this, e);
        }

        public bool IsHScrollVisible()
        {
            return (bhScrollBar.Visible);
        }

        public bool IsVScrollVisible()
        {
            return (bvScrollBar.Visible);
        }

        #endregion
        #endregion

        #region Raz de la sélection

        #region SelectAll

        /// <summary>
        /// Does nothing unless multi-select is on. Clearing the list first prevents duplicates, and
        /// an invalid current row is moved to the last row (-1 when the list is empty).
        /// </summary>
        public void SelectAll()
        {
            if (_MultiSelect)
            {
                bool bNewSelect = false;

                if (_ListeMultiSelect.Count > 0) 
                {
                    _ListeMultiSelect.Clear();
                    bNewSelect = true;
                }

				if (_Selected < 0 || _Selected >= Items.Count) {
					Selected = Items.Count - 1;
				}
                for (int i = 0; i < Items.Count; i++)
				{
					_ListeMultiSelect.Add(Items[i]);
					bNewSelect = true;
				}
                // InverseChecked fires only if the set changed, meaning it was not empty before or
                // rows exist; SelectedIndexChanged always fires in multi-select mode.
                if (bNewSelect) if (InverseChecked != null) InverseChecked(this,EventArgs.Empty);

                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);

				Invalidate();
            }

        }

        #endregion

        #region InverseSelect
        /// <summary>
        /// The current row counts as selected: it is added first so that the toggle loop deselects
        /// it. With 4 rows, multi {0} and current row 2, the list becomes {0,2}, then {1,3}, and
        /// _Selected becomes 3.
        /// </summary>
        public void InverseSelect()
        {
            if (_MultiSelect)
            {
                bool bNewSelect = false;

                if (_Selected >= 0 && _Selected < Items.Count && _ListeMultiSelect.IndexOf(Items[_Selected]) == -1)
                {
                    _ListeMultiSelect.Add(Items[_Selected]);
                    bNewSelect = true;
                }

                // IndexOf and Remove are linear searches, so inverting n rows takes time on the
                // order of n².
                for (int i = 0; i < Items.Count; i++)
                {
                    if (_ListeMultiSelect.IndexOf(Items[i]) == -1)
                    {
                        _ListeMultiSelect.Add(Items[i]);
                    }
                    else
                    {
                        _ListeMultiSelect.Remove(Items[i]);
                    }
                    bNewSelect = true;
                }

                // The last entry of the list becomes the current row, set through the field with
                // no Selected side effects; an empty result gives -1.
                if (_ListeMultiSelect.Count > 0)
                {
                    _Selected = Items.IndexOf(_ListeMultiSelect[_ListeMultiSelect.Count - 1]);
                }
                else
                {
                    _Selected = -1;
                }
                if (bNewSelect) if (InverseChecked != null) InverseChecked(this, EventArgs.Empty);
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
				Invalidate();
            }

        }

        #endregion
        #endregion

        #region ShowHideColumns
        #region Events

        /// <summary>
        /// Each menu entry carries its column in Tag. The "hide current column" entry shares its
        /// Tag with the column under the mouse, and in that case the matching entry of the
        /// show/hide submenu is unchecked to keep it in sync.
        /// </summary>
        private void myNewItem_Click(object sender, EventArgs e)
        {
            VMenuItem sndr = (VMenuItem)sender;
            BColumnHeader Col = (BColumnHeader)sndr.Tag;

            if (Col != null)
            {
                if (Col == menuItemHideCurColumn.Tag)
                {
                    Col.Cacher();
                    foreach (VMenuItem res in menuItemShowHideColumns.MenuItems)
                    {
                        if (res.Tag == Col)
                        {
                            res.Checked = false;
                            break;
                        }
                    }

                    RefreshPageList();
                    Invalidate(true);
                }
                else
                {
                    // A checkable entry flips first, and the column changes only when the new
                    // check state differs from its hidden state, so repeated clicks cannot hide or
                    // show it twice.
                    sndr.Checked = !sndr.Checked;
                    if (sndr.Checked && Col.IsCacher())
                    {
                        Col.Montrer();

                        RefreshPageList();
                        Invalidate(true);
                    }
                    else if (!sndr.Checked && !Col.IsCacher())
                    {
                        Col.Cacher();

                        RefreshPageList();
                        Invalidate(true);
                    }
                }
            }
        }
        #endregion

        #region Methodes

        #region All Columns
        /// <summary>
        /// Columns without a title stay hidden. The menu is then rebuilt so that its check marks
        /// match the columns.
        /// </summary>
        public void ShowAllColumns()
        {
            if (Columns != null)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].IsCacher() && Columns[i].Text != "")
                    {
                        Columns[i].Montrer();
                    }
                }
                UpdateColumns();
                Invalidate();
            }
        }

        /// <summary>
        /// PreColSelect gives the column; the clipboard is cleared first, so it ends up empty when
        /// the cell has no data or formats to an empty string.
        /// </summary>
        private void menuItemCopyCurColumn_Click(object sender, EventArgs e)
        {
            if (SelectValide()) {
                int j = PreColSelect;
                if (j > -1 && j < Columns.Count) {
                    if (SelectValide())
                    {
                        System.Windows.Forms.Clipboard.Clear();
                        if (Items[Selected].data[j].donnee != null)
                        {
                            BListViewModule lvm = Items[Selected].data[j];
                            // The text uses the column's own formatting, the same as the cell
                            // displays, not the raw value.
                            string s = lvm.formatText(Columns[j]);

                            if (s.Length > 0) System.Windows.Forms.Clipboard.SetText(s, TextDataFormat.Text);
                        }
                    }
                }
            }
        }

        private void menuShowAllColumns_Click(object sender, EventArgs e)
        {
            ShowAllColumns();
        }

        /// <summary>
        /// The submenu is rebuilt from scratch each time, with new entries and handlers. With only
        /// one column it holds just the "show all" entry.
        /// </summary>
        protected void UpdateColumns()
        {
            VMenuItem titem;

            menuItemShowHideColumns.MenuItems.Clear();
            menuItemShowHideColumns.MenuItems.Add(menuShowAllColumns);

            if (Columns.Count > 1)
            {
                menuItemShowHideColumns.MenuItems.Add(new VMenuItem("-"));
                foreach (BColumnHeader colum in Columns)
                {
                    // Untitled and NonVisible columns get no entry, so the user cannot show or
                    // hide them from here.
                    if (colum.Text != "" && !colum.NonVisible)
                    {
                        titem = new VMenuItem(colum.Text);
                        titem.ActiveChecked = true;
                        if (!colum.IsCacher())
                            titem.Checked = true;
                        else
                            titem.Checked = false;

                        titem.Tag = colum;
                        titem.Click += new EventHandler(myNewItem_Click);
                        menuItemShowHideColumns.MenuItems.Add(titem);
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion


        #region Recherche

        /// <summary>
        /// Returns one typed value per ':'-separated part of the search text, in the order of the
        /// search keys. With keys [Normal, Entier], "abc:12" gives ["ABC", 12.0].
        /// </summary>
        private object[] _TypeSaisie(string Recherche)
        {
            List<OInfoRecherche> typerecherche = new List<OInfoRecherche>();
            string[] recherches = Recherche.Split(":".ToCharArray());
            object[] Separe = new object[recherches.Length];
            if (_ColonnesRecherche.Count > 0)
            {
                // In tree mode the key types come from _OInfoRecherches, or default to Normal and
                // ascending, one per part. Otherwise there is one per search column that has a
                // column set.
                if (TreeColumn != null)
                {
                    if (_OInfoRecherches.Count > 0)
                    {
                        foreach (OInfoRecherche info in _OInfoRecherches)
                        {
                            OInfoRecherche rech = info;
                            typerecherche.Add(new OInfoRecherche(null, rech.ColumnCasing, rech.OrdreCroissant));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < recherches.Length; i++)
                        {
                            typerecherche.Add(new OInfoRecherche(null, ColumnCasing.Normal, true));
                        }
                    }
                }
                else
                {
                    foreach (ORecherche occ in _ColonnesRecherche)
                    {
                        if (occ.ColonneRecherche != null)
                            typerecherche.Add(new OInfoRecherche(null, occ.ColonneRecherche.FormatChamp, occ.OrdreCroissant));
                    }
                }
                int j = 0;
                foreach (OInfoRecherche recher in typerecherche)
                {
                    OInfoRecherche rech = recher;
                    switch (rech.ColumnCasing)
                    {
                        // Type principaux litteral & numeric
                        case ColumnCasing.Numeric:
                        case ColumnCasing.Entier:
                        case ColumnCasing.Monetaire:
                        case ColumnCasing.Pourcentage:
                        case ColumnCasing.Numeric0:
                        case ColumnCasing.Entier0:
                            double dbl = 0;
                            try
                            {
                                // This parse uses the thread's current culture, not
                                // LoadPack.CurrentCulture, and unreadable text quietly becomes 0.
                                dbl = Convert.ToDouble(recherches[j]);
                            }
                            catch
                            {
                            }
                            Separe[j] = dbl;
                            break;
                        case ColumnCasing.ProcNumeric:
                        case ColumnCasing.ProcMonnaies:
                            // The first space-separated token is the number and everything after
                            // the first space is kept as text: "12 abc" gives {12.0, "abc"}.
                            string[] sProc = recherches[j].Split(' ');
                            dbl = 0;
                            try
                            {
                                dbl = Convert.ToDouble(sProc[0]);
                            }
                            catch
                            {
                            }
                            string procent = "";
                            if (sProc.Length > 1) procent = recherches[j].Substring(recherches[j].IndexOf(' ') + 1);
                            Separe[j] = new object[2] { dbl, procent };
                            break;
                        case ColumnCasing.LocalizedDateTime:
                            DateTime DT;
                            try
                            {
                                try
                                {
                                    // A parsed localized date is converted to UTC, but the
                                    // DateTime.Now fallback is left in local time.
                                    DT = FormatDate.GetDate(recherches[j]);
                                    Separe[j] = DT.ToUniversalTime();
                                }
                                catch
                                {
                                    Separe[j] = DateTime.Now;
                                }
                            }
                            catch
                            {
                            }
                            break;
                        case ColumnCasing.Date:
                        case ColumnCasing.DateTime:
                            DT = DateTime.Now;
                            try
                            {
                                try
                                {
                                    DT = FormatDate.GetDate(recherches[j]);
                                    Separe[j] = DT;
                                }
                                catch
                                {
                                    Separe[j] = DateTime.Now;
                                }
                            }
                            catch
                            {
                            }
                            break;
                        case ColumnCasing.Heure:
                            DateTime tm = DateTime.Now;
                            try
                            {
                                try
                                {
                                    tm = FormatDate.GetTime(recherches[j]);
                                    Separe[j] = tm;
                                }
                                catch
                                {
                                    Separe[j] = DateTime.Now;
                                }
                            }
                            catch
                            {
                            }
                            break;
                        default:
                            // Text keys are upper-cased, presumably so they compare with
                            // upper-cased cell text.
                            Separe[j] = recherches[j].ToUpper();
                            break;
                    }
                    j++;
                    // Stops when the parts run out. When there are fewer keys than parts, the
                    // extra entries stay null, and with no search columns every entry is null.
                    if (j >= recherches.Length)	{
						break;
                    }
                }
            }
            return Separe;
        }
        #endregion

    }
}
