/*
 * Manages the list's context menu, the saving and loading of its per-form layout settings, its
 * theme styling and its checked-item set. The right-click menu is rebuilt each time it opens from
 * the active column, the tree column and the multi-select mode. Layout settings are read when
 * UpdateIU runs for the first time and written by SauveBrowse, both under the same key and in the
 * same field order. UpdateIU also restyles colours, fonts and timer delays whenever it is called.
 * Two one-shot timers delay announcing or applying a selection change, and the multi-check methods
 * keep the checked set under the _MutexMulti lock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using MelnoBex;
using TemplateObjet;
using Parametre;
using LoadResources;


namespace Listes
{
    public partial class BListView : System.Windows.Forms.Control, TemplateObjet.IUpdateIU
    {
        /// <summary>
        /// Shows the save-related menu entries only when _MenuSauve is set; the two sort entries
        /// also need _TriePossible, so with _MenuSauve on and _TriePossible off they stay hidden
        /// while the rest show.
        /// </summary>
        protected virtual void CreatePopUp(ref int Compteur)
        {
            // verifier les parametre
            if (this._MenuSauve)
            {
                this.menuItemDefault.Visible = true;
                this.menuItemActiveSauv.Visible = true;
                this.menuItemActiveSauvTrie.Visible = this._TriePossible;
                this.menuItemAnnulTrie.Visible = this._TriePossible;
                this.menuItemSeparateur1.Visible = true;
                this.menuItemSeparateur4.Visible = true;
            }
            else
            {
                this.menuItemDefault.Visible = false;
                this.menuItemActiveSauv.Visible = false;
                this.menuItemActiveSauvTrie.Visible = false;
                this.menuItemAnnulTrie.Visible = false;
                this.menuItemSeparateur1.Visible = false;
                this.menuItemSeparateur4.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the context menu each time it opens, so every entry reflects the column active
        /// at that moment; each column-specific entry gets that column in its Tag for its click
        /// handler.
        /// </summary>
        protected virtual void MBrowse_Popup()
        {
            // Any cell edit in progress is cancelled before the menu opens.
            AnnuleSaisie();
            // Becomes true once the checkbox group or the tree group is shown, and drives the
            // trailing separator below.
            bool Visible = false;
            // Both separators start hidden and are shown again only when a group is placed next to
            // them.
            vSeparateur1.Visible = false;
            vSeparateur2.Visible = false;
            BColumnHeader c = this.ActiveColumn;
            if (c != null)
            {
                if ((c._CheckBox))
                {
                    this.vAllCheck.Visible = true;
                    this.vAllCheck.Tag = c;
                    this.vAllUncheck.Visible = true;
                    this.vAllUncheck.Tag = c;
                    this.vInverse.Visible = true;
                    this.vInverse.Tag = c;
                    Visible = true;
                }
                else
                {
                    this.vAllCheck.Visible = false;
                    this.vAllUncheck.Visible = false;
                    this.vInverse.Visible = false;
                }
                if (this._TreeColumn != null)
                {
                    if (this._TreeColumn == (ActiveColumn))
                    {
                        // The separator between the two groups is needed only when the column is
                        // both a checkbox column and the tree column.
                        if ((c._CheckBox))
                        {
                            this.vSeparateur1.Visible = true;
                        }
                        this.vOpen.Visible = true;
                        this.vOpen.Tag = c;
                        this.vClose.Visible = true;
                        this.vClose.Tag = c;
                        Visible = true;
                    }
                    else
                    {
                        this.vOpen.Visible = false;
                        this.vClose.Visible = false;
                    }
                }
                else
                {
                    this.vOpen.Visible = false;
                    this.vClose.Visible = false;
                }
                // Reads as: show the separator only if a group is visible and vSeparateur2 is not
                // the last menu item. With 6 items and vSeparateur2 at index 5 (Count - 1), it
                // stays hidden, so the menu never ends on a separator.
                if (!(this.ContextMenu.MenuItems.IndexOf(vSeparateur2) >= (this.ContextMenu.MenuItems.Count - 1) | !Visible))
                {
                    this.vSeparateur2.Visible = true;
                }
            }
            else
            {
                this.vOpen.Visible = false;
                this.vClose.Visible = false;
                this.vAllCheck.Visible = false;
                this.vAllUncheck.Visible = false;
                this.vInverse.Visible = false;
                this.vSeparateur2.Visible = false;
            }
            // Select-all and invert-selection only make sense when several rows can be selected.
            if (this._MultiSelect)
            {
                this.vSelectAll.Visible = true;
                this.vSeparateur3.Visible = true;
                this.vInverseSelect.Visible = true;
            }
            else
            {
                this.vSelectAll.Visible = false;
                this.vSeparateur3.Visible = false;
                this.vInverseSelect.Visible = false;
            }

            // With no active column, the hide and copy entries stay visible but disabled, and
            // their Tag is cleared so no stale column is used.
            if (c == null)
            {
                this.menuItemHideCurColumn.Text = LoadPack.Translate("Aucune colonne sélectionnée");
                this.menuItemHideCurColumn.Enabled = false;
                this.menuItemHideCurColumn.Tag = null;
                this.menuItemCopyCurColumn.Enabled = false;
            }
            else
            {
                this.menuItemHideCurColumn.Enabled = true;
                this.menuItemHideCurColumn.Text =  LoadPack.StringFormat("Cacher la colonne « {0} »", c.Text);
                this.menuItemHideCurColumn.Tag = c;
                this.menuItemCopyCurColumn.Tag = c;
                this.menuItemCopyCurColumn.Enabled = true;
            }
            AfficherTypeTotalPop();
            UpdateColumns();
            // Subscribers get the live item collection and can still add or hide entries before
            // the menu is drawn.
            if (this.ContextMenuShowed != null) this.ContextMenuShowed(this, this.MBrowse.MenuItems);
        }

        /// <summary>
        /// Restores the layout saved by SauveBrowse. It runs only on a form at run time, with a
        /// UserConfort and with saving allowed; the single &amp; evaluates every operand, so
        /// FindForm is always called.
        /// </summary>
        protected virtual void LoadBrowse()
        {
            if (this.FindForm() != null & Params.DesignMode == false & this._UserConfort != null & this._SauveBrowseList == true)
            {
                // The storage key is built from the form's type name, the parent's name and this
                // control's name. The same key is built in SauveBrowse and UpdateIU, so all three
                // read and write the same setting.
                if (this.NomDeSauveGarde.Length == 0) this.NomDeSauveGarde = this.FindForm().GetType().ToString() + this.Parent.Name + this.Name;
                // These defaults stay in force when nothing has been stored yet: an empty string
                // splits into one element and fails the Length > 1 check.
                this.SauveIcone = true; ;
                this._SauveColList = true;
                this.PosLigneTotal = PosTaille.Haut;
                // charger les variables spécifiques a la grille
                string[] Params = ((String)this._UserConfort.LoadParam(this.NomDeSauveGarde + ".SauveBrowse", "")).Split(';');

                // The stored string is "SauveIcone;SauveColList;PosLigneTotal". For example,
                // "True;False;1" turns on sort saving, turns off column saving and skips both the
                // column positions and the total-row position.
                if (Params.Length > 1)
                {
                    if (Params[0] == "True")
                        this.SauveIcone = true;
                    else
                        this.SauveIcone = false;

                    if (Params[1] == "True")
                        this._SauveColList = true;
                    else
                        this._SauveColList = false;
                    if (this._SauveColList == true)
                    {
                        LoadPosCol(this.Name);
                        // Params[2] is the integer value of the PosTaille enum, written by
                        // SauveBrowse.
                        if (this.LigneTotal == true) this.PosLigneTotal = (PosTaille)System.Convert.ToInt32(Params[2]);
                    }
                }

                this.menuItemActiveSauv.Checked = _SauveColList;

                // Sort saving depends on column saving: with column saving off, the sort item is
                // disabled and SauveIcone is forced to false, whatever was stored.
                if (_SauveColList == true)
                {
                    this.menuItemActiveSauvTrie.Enabled = true;
                }
                else
                {
                    this.menuItemActiveSauvTrie.Enabled = false;
                    this.SauveIcone = false;
                }
                this.menuItemActiveSauvTrie.Checked = SauveIcone;

                // TreeClosed is raised after the layout is applied, so its handlers see the
                // restored state.
                if (this.TreeClosed != null) TreeClosed.Invoke(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Writes the settings back in the field order LoadBrowse reads them. The column positions
        /// are saved first, and only when column saving is on.
        /// </summary>
        virtual protected void SauveBrowse()
        {
            if (this.FindForm() != null & Params.DesignMode == false & this._SauveBrowseList == true)
            {
                if (this._SauveColList == true) this.SauvPosCol(this.Name);
                if (this.NomDeSauveGarde.Length == 0) this.NomDeSauveGarde = this.FindForm().GetType().ToString() + this.Parent.Name + this.Name;
                // toutes les opérations spécifique de la grille
                System.String Params = SauveIcone.ToString() + ";" + _SauveColList.ToString() + ";" + ((Int32)this.PosLigneTotal).ToString();

                // When PosLigneTotal's integer value is 1 and both flags are true, the stored
                // string is "True;True;1".
                if (this._UserConfort != null) this._UserConfort.SauvParam(this.NomDeSauveGarde + ".SauveBrowse", Params);
            }
        }
        /// <summary>
        /// Tears the list down when its window closes. It unhooks the form's Load and Closed
        /// handlers so the form keeps no reference to this control.
        /// </summary>
        protected virtual void VBrowse_Closed(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
            {
                if (_Form != null)
                {
                    _Form.Closed -= new System.EventHandler(this.OldForm_Closed);
                    _Form.Load -= new System.EventHandler(this.OldForm_Load);
                    _Form = null;
                }
            }
            // Items and columns are cleared and drag-and-drop turned off on every header before
            // the extra headers are removed from the panel. The column headers go with their
            // window: taken off the panel alive, they would still paint off their list.
            _Items.Purge();
            // The controls are copied to an array first because disposing a child removes it from
            // bPanel.Controls, which would change the collection while it is being enumerated.
            Control[] Entetes = new Control[bPanel.Controls.Count];
            bPanel.Controls.CopyTo(Entetes, 0);
            // Headers flagged _BoisMort are skipped here.
            foreach (Control Entete in Entetes) if (Entete is BenColumnHeader && !((BenColumnHeader)Entete)._BoisMort) Entete.Dispose();
            Columns.Clear();
            benColumnHeader0.AllowDrop = false;
            benColumnCheck0.AllowDrop = false;
            this.AllowDrop = false;
            foreach (SupColumnHeader col in _SupColumns)
            {
                col.AllowDrop = false;
                bPanel.Controls.Remove(col);
            }
            _BToolTip.RemoveAll();
        }

        /// <summary>
        /// One-shot timer: it stops itself, reloads its delay from the user's line-change latency
        /// (500 ms when that is 0) and then announces the selection.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Params.DesignMode) return;
            timer1.Enabled = false;
            if (CurrentUser.Params.Comportement.LatenceDeChangementDeLigne != 0)
                timer1.Interval = CurrentUser.Params.Comportement.LatenceDeChangementDeLigne;
            else
                timer1.Interval = 500;
            this.AnnounceNewSelection();
        }

        /// <summary>
        /// Virtual so that a derived list can change how a selection change is reported.
        /// </summary>
        public virtual void AnnounceNewSelection()
        {
            if (this.SelectedIndexChanged != null) this.SelectedIndexChanged(this, System.EventArgs.Empty);
        }
        #region IUpdateLanguage Membres
        /// <summary>
        /// When true, UpdateIU takes the row, panel and grid colours from the parent's BackColor
        /// instead of the theme's fixed colours.
        /// </summary>
        [DefaultValue(true)]
        public bool Metro
        {
            get
            {
                return this._Metro;
            }
            set
            {
                this._Metro = value;
            }
        }

        /// <summary>
        /// Applies the current user's theme and behaviour settings. It can be called many times,
        /// but the layout setup inside the _First guard runs once.
        /// </summary>
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            if (Params.DesignMode || UserConfort == null) return;
            this._UserConfort = UserConfort;
            // The first setup needs a storage key, either already set or built from the form.
            // Until then it is retried on each call.
            if (!Params.DesignMode && !_First && (this.NomDeSauveGarde.Length > 0 || this.FindForm() != null))
            {
                _First = true;
                if (this.NomDeSauveGarde.Length == 0) this.NomDeSauveGarde = this.FindForm().GetType().ToString() + this.Parent.Name + this.Name;
                // The column positions are saved before LoadBrowse can apply a stored layout over
                // them.
                this.SauvOriginalPosCol();
                LoadBrowse();
                UpdateColumns();
                CreatePopUp();
            }

            if (this.FindForm() == null) return;
            // _LigneColorFix keeps the row and panel colours the caller has set; the theme then
            // changes only the selection, grid, text and fonts.
            if (!_LigneColorFix)
            {
                if (this._Metro == true)
                {
                    // In Metro mode, odd rows use the parent colour passed through HLS_Transform
                    // and even rows use the parent colour itself, which makes the rows alternate.
                    this.BackColor_ligne1 = utilitaires.Drawsplus.HLS_Transform(this.Parent.BackColor, -15, 0);
                    this.BackColor_ligne2 = this.Parent.BackColor;
                    this.bPanel.BackColor = this.Parent.BackColor;
                    this.vPanelRecherche.BackColor = this.Parent.BackColor;
                    this.tPanel.BackColor = this.Parent.BackColor;
                    this.BackColor = this.Parent.BackColor;
                }
                else
                {
                    this.BackColor_ligne1 = CurrentUser.Params.Theme.ParamsCouleurLigne1;
                    this.BackColor_ligne2 = CurrentUser.Params.Theme.ParamsCouleurLigne2;
                    this.bPanel.BackColor = System.Drawing.Color.White;
                    this.vPanelRecherche.BackColor = Color.White;
                    this.tPanel.BackColor = Color.White;
                    this.BackColor = System.Drawing.Color.White;
                }
                this.UneLigneSur_2 = CurrentUser.Params.Theme.ParamsUneligneSur2;
            }

            if (this._Metro == true)
            {
                System.Drawing.Color Contour = utilitaires.Drawsplus.HLS_Transform(this.Parent.BackColor, -10, 0);
                this.ColorSelectContour = CurrentUser.Params.Theme.ParamsCouleurSelect;
                this.ColorSelectFond = CurrentUser.Params.Theme.ParamsCouleurSelect;
                this.ColorFondTotal = this.Parent.BackColor;
                this.ColorGrille = Contour;
                this.BackColor = this.Parent.BackColor;
                // The previous Metro pen is disposed before being replaced. SystemPens.ControlDark
                // is a shared system pen that cannot be disposed, so it is skipped.
                if (this._PenContour != null && this._PenContour != System.Drawing.SystemPens.ControlDark) this._PenContour.Dispose();
                this._PenContour = new System.Drawing.Pen(Contour);
                this.bPanel.BackColor = this.Parent.BackColor;
            }
            else
            {
                this.ColorSelectContour = CurrentUser.Params.Theme.ParamsCouleurSelect;
                this.ColorSelectFond = CurrentUser.Params.Theme.ParamsCouleurSelect;
                this.ColorFondTotal = CurrentUser.Params.Theme.ParamsCouleurFondTotal;
                this.ColorGrille = CurrentUser.Params.Theme.ParamsCouleurGrille;
                this._PenContour = System.Drawing.SystemPens.ControlDark;// default!!!!
            }

            this.ForeColor_ligne1 = CurrentUser.Params.Theme.ParamsCouleurEcriture;
            this.ForeColor_ligne2 = CurrentUser.Params.Theme.ParamsCouleurEcriture;
            this.ForeColor = CurrentUser.Params.Theme.ParamsCouleurEcriture;
            this.ColorTotal = CurrentUser.Params.Theme.ParamsCouleurTextTotal;
            // Columns flagged _ColorFix keep their colours. Their fonts are still rebuilt from the
            // theme, and each keeps its current style (bold, italic).
            foreach (BColumnHeader c in this._Columns)
            {
                if (!c._ColorFix)
                {
                    c.ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
                    c.ColForeColor = CurrentUser.Params.Theme.ParamsCouleurEcriture;
                }
                c.Font = new System.Drawing.Font(CurrentUser.Params.Theme.ParamsFontEntete, c.Font.Style);
                c.ColFont = new System.Drawing.Font(CurrentUser.Params.Theme.ParamsFontLigne, c._ColFont.Style);
            }
            this.vPanelRecherche.UpdateIU(this._UserConfort);
            TailleHeaderAuto = this._TailleHeaderAuto;
            this.TailleLigneAuto = this._TailleLigneAuto;
            this._SizeHeader(0);
            // Cell styles flagged _FixFont keep their fonts; the others take the theme row font
            // with their own style.
            foreach (BStyle TStyle in this._StyleCase)
            {
                if (!TStyle._FixFont)
                {
                    TStyle.Font = new System.Drawing.Font(CurrentUser.Params.Theme.ParamsFontLigne, TStyle._Font.Style);
                    TStyle.SelectFont = new System.Drawing.Font(CurrentUser.Params.Theme.ParamsFontLigne, TStyle._SelectFont.Style);
                }
            }

            // Here a zero line-change latency gives 100 ms, while timer1_Tick falls back to 500 ms
            // once the timer has fired.
            if (CurrentUser.Params.Comportement.LatenceDeChangementDeLigne != 0)
                timer1.Interval = CurrentUser.Params.Comportement.LatenceDeChangementDeLigne;
            else
                timer1.Interval = 100;
            if (CurrentUser.Params.Comportement.LatenceDeSaisie != 0)
                timer2.Interval = CurrentUser.Params.Comportement.LatenceDeSaisie;
            else
                timer2.Interval = 500;
            this._TimeOutRecherche = CurrentUser.Params.Comportement.ActiveRechercheAvancer;
            this._LimiteTimeOutRecherche = CurrentUser.Params.Comportement.LantenceRechercheAvancer;
            // Builds a numeric format string from the user's decimal count. With TailleDecimal = 2
            // it is "{0:n2}", which renders 1234.5 as "1,234.50" under an English culture.
            _FormatDecimal = "{0:n" + CurrentUser.Params.Comportement.TailleDecimal.ToString() + "}";
            if (this.Columns != null)
            {
                // Each column is told that the behaviour settings changed, after the decimal
                // format has been updated.
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    this.Columns[i].OnModificationComportement();
                }
            }
        }
        #endregion
        #region Action

        /// <summary>
        /// One-shot timer for typing latency: it stops itself, reloads its delay (500 ms when 0)
        /// and then applies the pending selection kept in _TSelected.
        /// </summary>
        void timer2_Tick(object sender, System.EventArgs e)
        {
            if (Params.DesignMode) return;
            timer2.Enabled = false;
            if (CurrentUser.Params.Comportement.LatenceDeSaisie != 0)
                timer2.Interval = CurrentUser.Params.Comportement.LatenceDeSaisie;
            else
                timer2.Interval = 500;
            this.Selected = this._TSelected;
        }
        #endregion

        /// <summary>
        /// Hiding or showing the list cancels any cell edit in progress.
        /// </summary>
        private void BListView_VisibleChanged(object sender, EventArgs e)
        {
            AnnuleSaisie();
        }

        /// <summary>
        /// These index overloads silently ignore negative or out-of-range indices.
        /// </summary>
        public void AddRemoveMultiCheck(int Index)
        {
            if (Index >= 0 & Index < this.Items.Count) this.AddRemoveMultiCheck(this.Items[Index]);
        }
        public void AddMultiCheck(int Index)
        {
            if (Index >= 0 & Index < this.Items.Count) this.AddMultiCheck(this.Items[Index]);
        }
        public void RemoveMultiCheck(int Index)
        {
            if (Index >= 0 & Index < this.Items.Count) this.RemoveMultiCheck(this.Items[Index]);

        }
        /// <summary>
        /// Toggles the checked state of Item and, separately, of every other multi-selected row;
        /// nothing changes while a cell is being edited. Each row's key is the donnee of its data
        /// slot at index Columns.Count.
        /// </summary>
        public void AddRemoveMultiCheck(BListViewItem Item)
        {

            // The lock is taken with the lockTaken overload, so the finally block releases it only
            // if it was actually acquired.
            if (!this.CaseEditActivate)
            {
                bool TakenCeertain = false;
                Monitor.Enter(_MutexMulti, ref TakenCeertain);
                try
                {
                    if (this._ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) == true) this._ListCheck.Remove(Item.data[this.Columns.Count].donnee); else this._ListCheck.Add(Item.data[this.Columns.Count].donnee, false);
                    foreach (BListViewItem It in this._ListeMultiSelect)
                    {
                        // Item is skipped here because it may also be in the multi-selection;
                        // toggling it a second time would undo the first toggle. With Item
                        // unchecked and two other selected rows, one checked, the result is Item
                        // checked, the checked row unchecked and the other row checked.
                        if (Item != It)
                        {
                            if (this._ListCheck.ContainsKey(It.data[this.Columns.Count].donnee) == true)
                                this._ListCheck.Remove(It.data[this.Columns.Count].donnee);
                            else
                                this._ListCheck.Add(It.data[this.Columns.Count].donnee, false);
                        }
                    }
                    // InverseChecked is raised on every toggle, even when the set ends up the
                    // same.
                    if (this.InverseChecked != null) this.InverseChecked(this, System.EventArgs.Empty);
                }
                finally
                {
                    if (TakenCeertain) Monitor.Exit(this._MutexMulti);
                }
                // Redraws after the lock is released so the checkboxes show the new set.
                this.Invalidate();
            }
        }
        /// <summary>
        /// Checks Item and every other multi-selected row. The ContainsKey test keeps rows that are
        /// already checked from being added twice.
        /// </summary>
        public void AddMultiCheck(BListViewItem Item)
        {
            bool Change = false;
            if (!this.CaseEditActivate)
            {
                bool TakenCeertain = false;
                Monitor.Enter(_MutexMulti, ref TakenCeertain);
                try
                {
                    if (this._ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) == false)
                    {
                        this._ListCheck.Add(Item.data[this.Columns.Count].donnee, false);
                        Change = true;
                    }
                    foreach (BListViewItem It in this._ListeMultiSelect)
                    {
                        if (Item != It)
                        {
                            if (this._ListCheck.ContainsKey(It.data[this.Columns.Count].donnee) == false)
                            {
                                this._ListCheck.Add(It.data[this.Columns.Count].donnee, false);
                                Change = true;
                            }
                        }
                    }
                    // The event is raised only if at least one key was actually added.
                    if (this.InverseChecked != null & Change == true) this.InverseChecked(this, System.EventArgs.Empty);
                }
                finally
                {
                    if (TakenCeertain) Monitor.Exit(_MutexMulti);
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Unchecks Item and every other multi-selected row. InverseChecked is raised only if at
        /// least one key was removed.
        /// </summary>
        public void RemoveMultiCheck(BListViewItem Item)
        {
            bool Change = false;
            if (!this.CaseEditActivate)
            {
                bool TakenCeertain = false;
                Monitor.Enter(_MutexMulti, ref TakenCeertain);
                try
                {
                    if (this._ListCheck.ContainsKey(Item.data[this.Columns.Count].donnee) == true)
                    {
                        this._ListCheck.Remove(Item.data[this.Columns.Count].donnee);
                        Change = true;
                    }
                    foreach (BListViewItem It in this._ListeMultiSelect)
                    {
                        if (Item != It)
                        {
                            if (this._ListCheck.ContainsKey(It.data[this.Columns.Count].donnee) == true)
                            {
                                this._ListCheck.Remove(It.data[this.Columns.Count].donnee);
                                Change = true;
                            }
                        }
                    }
                    if (this.InverseChecked != null & Change == true) this.InverseChecked(this, System.EventArgs.Empty);
                }
                finally
                {
                    if (TakenCeertain) Monitor.Exit(_MutexMulti);
                }
                this.Invalidate();
            }
        }
    }
}
